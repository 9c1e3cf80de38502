/*
 * Lists the game's scenes, each member labelled with its scene asset path through LabeledEnum; a
 * member's integer value comes from its position, so inserting or reordering members shifts the
 * values of those after it.
 */
using Library.Common;

/// <summary>
/// シーン一覧. ラベルはシーンファイルのパス(cSceneController はファイル名を使う).
/// </summary>
public enum cSceneNameEnum
{
	[LabeledEnum("Assets/Scenes/Logo.unity")]			Logo,
	[LabeledEnum("Assets/Scenes/Transition.unity")]		Transition,
	[LabeledEnum("Assets/Scenes/Title.unity")]			Title,
	[LabeledEnum("Assets/Scenes/Lobby.unity")]			Lobby,
	[LabeledEnum("Assets/Scenes/Main.unity")]			Main,
	[LabeledEnum("Assets/Scenes/BigLeague.unity")]		BigLeague,
	[LabeledEnum("Assets/Scenes/Mission.unity")]		Mission,
	[LabeledEnum("Assets/Scenes/Present.unity")]		Present,
	[LabeledEnum("Assets/Scenes/Maintenance.unity")]	Maintenance,
}
