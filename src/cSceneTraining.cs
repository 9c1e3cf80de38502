/*
 * Drives the training menu: it switches which training selection board is visible, remembers the
 * player plate that a chosen training applies to, and forwards player card data to the status
 * board.
 */
using UnityEngine;

/// <summary>
/// 特訓メニュー. 選手プレートから特訓の選択ボードと能力表示を開く.
/// </summary>
[AddComponentMenu("Scripts/Scene/SceneTraining")]
public class cSceneTraining : MonoBehaviour
{
	[SerializeField]
	private GameObject[]	m_TrainingBoard;		// 特訓の選択ボード(0:投手側 1:野手側)
	[SerializeField]
	private cStatusBoard	m_StatusBoard;			// 能力表示

	private cTrainingPlayerPlate	m_TargetPlate;		// ボードで選んだ特訓を付ける選手プレート

	/// <summary>
	/// 成長値タイプの特訓ボードだけを表示
	/// </summary>
	public void OnDispTrainingBoard(int improve_type)
	{
		if (m_TrainingBoard == null) { return; }
		for (int i = 0; i < m_TrainingBoard.Length; i++)
		{
			// Only the board whose index equals improve_type stays active; an out-of-range value
			// such as -1 hides every board.
			if (m_TrainingBoard[i] != null) { m_TrainingBoard[i].SetActive(i == improve_type); }
		}
	}

	public void SetTargetPlate(cTrainingPlayerPlate plate)
	{
		m_TargetPlate = plate;
	}

	public void OnOpenStatusBoard(cTrainingStatus.cPlayerCardData player_data)
	{
		if (m_StatusBoard != null) { m_StatusBoard.OnOpenStatusBoard(player_data); }
	}
}
