/*
 * Handles colour like cText but has no gradients or typed overloads. Start records the text,
 * cOutline and Shadow colours into m_BasicColor. Alpha and MergeColor rescale those components
 * from that record, walking text, then outlines, then shadows. SetMessage routes a string to a
 * cNumber or the Text, and the lifecycle overrides only call their base versions.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

		/// <summary>
		/// テキストスクリプト
		/// </summary>
		[AddComponentMenu("Scripts/Library/System/TextEx")]
		public class cTextEx : cMonoBehaviourEx
		{
				/// <summary>
				/// テキストデータ
				/// </summary>
				private Text	m_Text = null;
				private cOutline[] m_Outline;
				private Shadow[] m_Shadow;
				/// <summary>
				/// Per-component colours captured in Start. Index 0 is the text, then the m_Outline
				/// entries, then the m_Shadow entries, matching the walk in Alpha and MergeColor.
				/// </summary>
				private Color[] m_BasicColor;

				/// <summary>
				/// Awake時の初期透明度
				/// </summary>
				[Range (0, 1)]
				[SerializeField]
				private float m_AwakeAlpha = 1.0f;

				/// <summary>
				/// 現在の透明度
				/// </summary>
				private float m_Alpha = 1.0f;

				/// <summary>
				/// データアクセス
				/// </summary>
				public Text Data{ get{ return m_Text; } }
				
				/// <summary>
				/// Text取得
				/// </summary>
				private Text Text{get{ if (this.m_Text == null) { this.m_Text = this.GetComponent<Text>(); } return m_Text; } }
				
				/// <summary>
				/// 透明度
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
								
								// Stays null until Start, so an Alpha set earlier is only stored
								// and is later replaced by m_AwakeAlpha.
								if (this.m_BasicColor == null) { return; }
								
								int I = 0;
								
								if (this.m_Text == null)				{ this.m_Text = this.GetComponent<Text>(); }
								if (this.m_Text == null)				{ this.m_Text = this.gameObject.AddComponent<Text>(); }
								var tmp	= this.m_Text.color;
								// The new alpha is the recorded alpha times m_Alpha: a shadow
								// recorded at 0.6 becomes 0.3 at Alpha 0.5.
								tmp.a = this.m_BasicColor [I++].a * this.m_Alpha;
								this.m_Text.color	= tmp;
								
								if (this.m_Outline == null)				{ this.m_Outline = this.GetComponents<cOutline>(); }
								if (this.m_Outline != null)
								{
										for (int i = 0; i < this.m_Outline.Length; i++)
										{
												tmp	= this.m_Outline[i].effectColor;
												tmp.a = this.m_BasicColor [I++].a * this.m_Alpha;
												this.m_Outline [i].effectColor	= tmp;
										}
								}
								if (this.m_Shadow == null)				{ this.m_Shadow = this.GetComponents<Shadow>(); }
								if (this.m_Shadow != null)
								{
										for (int i = 0; i < this.m_Shadow.Length; i++)
										{
												tmp	= this.m_Shadow[i].effectColor;
												tmp.a = this.m_BasicColor [I++].a * this.m_Alpha;
												this.m_Shadow[i].effectColor	= tmp;
										}
								}
						}
				}
				
				/// <summary>
				/// 初期化
				/// </summary>
				protected override void Awake()
				{
						// Awake, OnDestroy, Update, LateUpdate and FixedUpdate are overridden only
						// to call the base class.
						base.Awake ();
				}
				
				protected override void OnDestroy()
				{
						base.OnDestroy ();
				}

				/// <summary>
				/// スタート
				/// </summary>
				protected override void Start()
				{
						base.Start ();

						this.m_Outline = this.GetComponents<cOutline>();
						this.m_Shadow = this.GetComponents<Shadow>();

						// A cOutline is also a Shadow. So with one cOutline and no other shadow
						// effect, num is 3, and both later slots hold its colour.
						int num = 1;
						if( m_Outline != null ){ num += m_Outline.Length; }
						if( m_Shadow != null ){ num += m_Shadow.Length; }

						int I = 0;
						this.m_BasicColor = new Color[num];
						if( this.Text != null ){ m_BasicColor [0] = this.Text.color; }
						if( m_Outline != null ){ for( int i = 0; i < this.m_Outline.Length; i++ ) { m_BasicColor [++I] = this.m_Outline [i].effectColor; } }
						if( m_Shadow != null ){ for( int i = 0; i < this.m_Shadow.Length; i++ ) { m_BasicColor [++I] = this.m_Shadow [i].effectColor; } }

						this.Alpha = m_AwakeAlpha;
				}
				
				protected override void Update()
				{
						base.Update();
				}
				
				protected override void LateUpdate()
				{
						base.LateUpdate();
				}
				
				protected override void FixedUpdate()
				{
						base.FixedUpdate();
				}
				
				/// <summary>
				/// 文字列セット
				/// </summary>
				/// <param name="str">String.</param>
				public void SetMessage( string str )
				{
						cNumber num = this.GetComponent<cNumber>();
						
						int	tmpVal;
						
						if( num != null )
						{
								// With a cNumber present, text that is not an int, such as "3.5",
								// changes nothing.
								if(int.TryParse(str, out tmpVal) == true ){ num.SetValue( tmpVal ); }
						}
						else if( this.Text != null )
						{
								this.Text.text = str;
						}
				}

				/// <summary>
				/// カラーデータ統合
				/// </summary>
				public void MergeColor( Color from )
				{
						if( this.m_BasicColor == null ){ return; }

						int I = 0;
						if( this.Text == null )				{ this.m_Text = this.GetComponent<Text>(); }
						// A Text added here is coloured from slot 0, which has every channel zero
						// if no Text was present at Start.
						if( this.Text == null )				{ this.m_Text = this.gameObject.AddComponent<Text>(); }
						// Sets full colours, alpha included, so MergeColor(Color.white) restores
						// the recorded colours and drops any earlier Alpha scaling.
						this.Text.color		= m_BasicColor [I++] * from;

						if( this.m_Outline == null ){ this.m_Outline = this.GetComponents<cOutline>(); }
						if( this.m_Outline != null )
						{
								for( int i = 0; i < this.m_Outline.Length; i++ ) { this.m_Outline [i].effectColor	= m_BasicColor [I++] * from; }
						}
						if (this.m_Shadow == null)				{ this.m_Shadow = this.GetComponents<Shadow>(); }
						if (this.m_Shadow != null) { for( int i = 0; i < this.m_Shadow.Length; i++ ){ this.m_Shadow[i].effectColor	= m_BasicColor [I++] * from; } }
				}
				public void MergeColor( float value, bool with_alpha )
				{
						// with_alpha false passes alpha 1, which leaves the recorded alphas as
						// they were.
						if( with_alpha == true )	{ MergeColor( new Color( value, value, value, value ) ); }
						else						{ MergeColor( new Color( value, value, value, 1 ) ); }
				}
		}
