/*
 * Controls a UI Text and the cOutline and Shadow effects on the same GameObject as one unit. Start
 * snapshots their colours into m_BasicColor in a fixed order: text first, then each cOutline, then
 * each Shadow. Alpha and MergeColor walk the components in that same order and compute from the
 * snapshot, so repeated calls do not compound. SetMessage overloads turn values into strings and
 * send them to a cNumber if one exists, otherwise to the Text.
 */
using System;
using Library.Common;
using UnityEngine;
using UnityEngine.UI;

		/// <summary>
		/// 表示テキストクラス
		/// </summary>
		[AddComponentMenu("Scripts/Library/System/Text")]
		public class cText : cMonoBehaviourEx
		{
				/// <summary>
				/// ターゲットテキスト
				/// </summary>
				private Text	m_Text = null;

				/// <summary>
				/// グラデーション情報
				/// </summary>
				private cGradient[]	m_Gradient = null;

				/// <summary>
				/// アウトライン情報
				/// </summary>
				private cOutline[] m_Outline;

				/// <summary>
				/// 影情報
				/// </summary>
				private Shadow[] m_Shadow;
				
				/// <summary>
				/// 基本カラー情報
				/// </summary>
				private Color[] m_BasicColor;

				/// <summary>
				/// スタート時のアルファ値
				/// </summary>
				[Range (0, 1)]
				[SerializeField]
				private float m_AwakeAlpha = 1.0f;

				/// <summary>
				/// アルファ値管理用
				/// </summary>
				private float m_Alpha = 1.0f;
				
				/// <summary>
				/// GameObjectに関連付けられているText情報
				/// </summary>
				public Text Data{ get{ return m_Text; } }
				
				/// <summary>
				/// Textゲット
				/// </summary>
				private Text Text{get{ if (this.m_Text == null) { this.m_Text = this.GetComponent<Text>(); } return m_Text; } }
				
				/// <summary>
				/// アルファ値のゲットセット
				/// </summary>
				public float Alpha
				{
						get
						{
								return m_Alpha;
						}
						set
						{
								m_Alpha = value;
				
								// m_Alpha is kept even before Start has built the snapshot, but
								// then nothing is recoloured, and Start later overwrites it with
								// m_AwakeAlpha.
								if (this.m_BasicColor == null) { return; }
				
								int I = 0;
				
								if (this.m_Text == null)				{ this.m_Text = this.GetComponent<Text>(); }
								// If no Text existed at Start, slot 0 still holds the default
								// Color with every channel zero, so a Text added here gets alpha
								// 0.
								if (this.m_Text == null)				{ this.m_Text = this.gameObject.AddComponent<Text>(); }
								Color tmp = this.m_Text.color;
								// Only alpha is replaced, and it is taken from the snapshot. A
								// base alpha of 0.8 with Alpha 0.5 gives 0.4, and Alpha 1 later
								// restores 0.8; RGB stays as currently set.
								tmp.a = m_BasicColor [I++].a * this.m_Alpha;
								this.m_Text.color 			= tmp;
				
								// GetComponents returns an empty array, not null, when nothing
								// matches. So once Start has run, these checks never refetch, and
								// effects added later are left alone.
								if (this.m_Outline == null)				{ this.m_Outline = this.GetComponents<cOutline>(); }
								if (this.m_Outline != null)
								{
										for (int i = 0; i < this.m_Outline.Length; i++)
										{
												tmp = this.m_Outline[i].effectColor;
												tmp.a = this.m_BasicColor [I++].a * this.m_Alpha;
												this.m_Outline [i].effectColor	= tmp;
										}
								}
								if( m_Shadow == null)					{ m_Shadow = this.GetComponents<Shadow>(); }
								if (this.m_Shadow != null)
								{
										for( int i = 0; i < this.m_Shadow.Length; i++ )
										{
												tmp = this.m_Shadow[i].effectColor;
												tmp.a = this.m_BasicColor [I++].a * this.m_Alpha;
												this.m_Shadow[i].effectColor	= tmp;
										}
								}
						}
				}

				/// <summary>
				/// 初期化
				/// </summary>
				protected override void Start()
				{
						base.Start ();

						this.m_Gradient = this.GetComponents<cGradient>();
						this.m_Outline = this.GetComponents<cOutline>();
						this.m_Shadow = this.GetComponents<Shadow>();

						// One slot for the text plus one per effect. cOutline derives from
						// Outline, itself a Shadow, so each cOutline is also in m_Shadow and gets
						// a second slot holding the same colour.
						int num = 1;
						if( m_Outline != null ){ num += m_Outline.Length; }
						if( m_Shadow != null ){ num += m_Shadow.Length; }

						int I = 0;
						this.m_BasicColor = new Color[num];
						if( this.Text != null ){ m_BasicColor [0] = this.Text.color; }
						if( m_Outline != null ){ for( int i = 0; i < this.m_Outline.Length; i++ ) { m_BasicColor [++I] = this.m_Outline [i].effectColor; } }
						if( m_Shadow != null ){ for( int i = 0; i < this.m_Shadow.Length; i++ ) { m_BasicColor [++I] = this.m_Shadow [i].effectColor; } }

						// Applies the inspector's starting alpha through the setter now that the
						// snapshot exists.
						this.Alpha = m_AwakeAlpha;
				}

				/// <summary>
				/// 文字列のセッター
				/// </summary>
				/// <param name="value">Value.</param>
				public void SetMessage			( bool			value ){ SetMessage( value.ToString() ); }
				public void SetMessage			( Char			value ){ SetMessage( value.ToString() ); }
				public void SetMessage			( byte			value ){ SetMessage( value.ToString() ); }
				public void SetMessage			( int			value ){ SetMessage( value.ToString() ); }
				public void SetMessage			( uint			value ){ SetMessage( value.ToString() ); }
				public void SetMessage			( short			value ){ SetMessage( value.ToString() ); }
				public void SetMessage			( ushort		value ){ SetMessage( value.ToString() ); }
				public void SetMessage			( long			value ){ SetMessage( value.ToString() ); }
				public void SetMessage			( ulong			value ){ SetMessage( value.ToString() ); }
				public void SetMessage			( float			value ){ SetMessage( value.ToString() ); }
				public void SetMessage			( float			value, int digit ){ SetMessage( telvarenUtility.CreateDigitString( value, digit ) ); }
				public void SetMessage			( float			value, string  format ){ SetMessage( (value).ToString( format ) ); }
				public void SetMessage			( double		value ){ SetMessage( value.ToString() ); }
				public void SetMessage			( decimal		value ){ SetMessage( value.ToString() ); }

				/// <summary>
				/// 文字列セット
				/// </summary>
				/// <param name="str">String.</param>
				public void SetMessage( string str )
				{
						// A cNumber on the object takes precedence and the string must parse as an
						// int. So "12" is shown, but "12.5" or "abc" is dropped, and the Text is
						// not touched.
						cNumber num = this.GetComponent<cNumber>();
							
						int	tmpVal;
							
						if( num != null )
						{
								if(int.TryParse(str, out tmpVal) == true ){ num.SetValue( tmpVal ); }
						}
						else if( this.Text != null )
						{
								this.Text.text = str;
						}
				}
				
				/// <summary>
				/// カラーの統合
				/// </summary>
				/// <param name="from">From.</param>
				public void MergeColor( Color from )
				{
					// Before Start there is no snapshot, so the call does nothing.
					if( this.m_BasicColor == null ){ return; }
					
					int I = 0;
					if( this.Text == null )				{ this.m_Text = this.GetComponent<Text>(); }
					if( this.Text == null )				{ this.m_Text = this.gameObject.AddComponent<Text>(); }
					// Multiplication is per channel and replaces the whole colour, alpha included.
					// Base (1, 0.5, 0, 1) times (0.5, 0.5, 0.5, 1) gives (0.5, 0.25, 0, 1), and
					// any Alpha factor set earlier is not reapplied.
					this.Text.color		= m_BasicColor [I++] * from;
					
					if( this.m_Outline == null ){ this.m_Outline = this.GetComponents<cOutline>(); }
					if( this.m_Outline != null )
					{
						for( int i = 0; i < this.m_Outline.Length; i++ ) { this.m_Outline [i].effectColor	= m_BasicColor [I++] * from; }
					}
					if( m_Shadow == null){ m_Shadow = this.GetComponents<Shadow>(); }
					if (this.m_Shadow != null) { for( int i = 0; i < this.m_Shadow.Length; i++ ){ this.m_Shadow[i].effectColor	= m_BasicColor [I++] * from; } }
				}
				public void MergeColor( float value, bool with_alpha )
				{
						// Without with_alpha the alpha multiplier is 1, so each component keeps
						// its snapshot alpha; a value of 0.5 halves RGB only.
						if( with_alpha == true )	{ MergeColor( new Color( value, value, value, value ) ); }
						else						{ MergeColor( new Color( value, value, value, 1 ) ); }
				}
				
				/// <summary>
				/// メッセージを比べるもの
				/// </summary>
				/// <returns><c>true</c> if is equal message the specified value; otherwise, <c>false</c>.</returns>
				/// <param name="value">Value.</param>
				public bool EqualMessage			( bool			value ){ return EqualMessage( value.ToString() ); }
				public bool EqualMessage			( Char			value ){ return EqualMessage( value.ToString() ); }
				public bool EqualMessage			( byte			value ){ return EqualMessage( value.ToString() ); }
				public bool EqualMessage			( int			value ){ return EqualMessage( value.ToString() ); }
				public bool EqualMessage			( uint			value ){ return EqualMessage( value.ToString() ); }
				public bool EqualMessage			( short			value ){ return EqualMessage( value.ToString() ); }
				public bool EqualMessage			( ushort		value ){ return EqualMessage( value.ToString() ); }
				public bool EqualMessage			( long			value ){ return EqualMessage( value.ToString() ); }
				public bool EqualMessage			( ulong			value ){ return EqualMessage( value.ToString() ); }
				public bool EqualMessage			( float			value ){ return EqualMessage( value.ToString() ); }
				public bool EqualMessage			( double		value ){ return EqualMessage( value.ToString() ); }
				public bool EqualMessage			( decimal		value ){ return EqualMessage( value.ToString() ); }
				/// <summary>
				/// Exact ordinal, case-sensitive match against the converted string, so true
				/// compares as "True".
				/// </summary>
				public bool EqualMessage			( string		value ) { if ( this.Text == null ) { return false; } return this.Text.text.Equals( value ); }
		}
