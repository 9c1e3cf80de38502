/*
 * Describes one event lottery entry with a kind, a file name, a draw rate, a minimum rank and an
 * extra condition. The copying constructor and the five-argument Init both look the rate up
 * through cSystem.DatabaseMgr.GetConstValue, keyed by the file name. check decides whether the
 * entry fits a requested kind, rank and condition. changeDataForManager rewrites the kind and the
 * file name from a manager character's parameters.
 */
using UnityEngine;

/*
cRdmEventChusenDataBase
イベント用の抽選パラメータ

<イベント確率用>
種別(1:マネージャーイベント、3:学園カメラ、6:学園カメラ(マネージャー))
ファイル何か(ファイル名 マネージャーイベントはnull)
	マネージャーイベントの場合は元データのタイトルで判定
　　※キャラ毎の出現する可能性のあるもの
　　フルセットの場合:_RARE1…何周目のデータか 
　　　　　　　　　　_RARE2…何星 
　　　　　　　　　　evに…イベントID
		　　　　　　　　evflgに…経験1か経験2かを表す(0…経験1,1…経験2)
　　おまけの場合
　　　　　　　　　　evに…イベントID
　　　　　　　　　　evflgに…経験1か経験2かを表す(0…経験1,1…経験2)
　　その他の場合
　　　　　　　　　　_RARE1に固定
　　　　　　　　　　_RARE2に固定
		　　　　　　　　evに固定
		　　　　　　　　evflgに固定
　　　　この情報から全ファイルパターンを生成する

　学園カメライベントの場合はkind(SR~PUとか)

振る確率
	抽選する際の確率

※追加の抽選条件
joken:0	特に条件無し
	  1	マネージャーイベントで新規フルセット取得+初星取得
	　2	マネージャーイベントでデイリー完走+完売
*/

[System.Serializable]
public class cRdmEventChusenDataBase
{
	//----------------------メンバ変数------------------------
	//種別(1:マネージャーイベント、3:学園カメラ、6:学園カメラ(マネージャー))
	[SerializeField] private int ckind;
	//ファイル名
	[SerializeField] private string fname;
	//振る確率
	[SerializeField] private int ritu;
	//追加の抽選条件(ランク条件)
	[SerializeField] private int rank;
	//追加の抽選条件(その他)
	[SerializeField] private int joken;

	//--------------------コンストラクタ----------------------
	public cRdmEventChusenDataBase()
	{
		Init();
	}
	public cRdmEventChusenDataBase(cRdmEventChusenDataBase _data)
	{
		ckind = _data.ckind;
		fname = _data.fname;
		// The rate is read again from the constant table by file name. CreateData therefore gets a
		// looked-up rate, while Clone keeps the current one.
		ritu = cSystem.DatabaseMgr.GetConstValue(fname);
		rank = _data.rank;
		joken = _data.joken;
	}

	//-----------------------メソッド-------------------------
	//初期化
	public void Init()
	{
		ckind = 0;
		fname = string.Empty;
		ritu = 0;
		rank = 0;
		joken = 0;
	}
	public void Init(int _ckind, string _fname, int _ritu, int _rank, int _joken)
	{
		ckind = _ckind;
		fname = _fname;
		ritu = cSystem.DatabaseMgr.GetConstValue(fname);
		rank = _rank;
		joken = _joken;
	}
	//クローン作成
	public virtual System.Object Clone()
	{
		// MemberwiseClone copies all five fields, including any rate set through SetRitu.
		cRdmEventChusenDataBase clone = (cRdmEventChusenDataBase)this.MemberwiseClone();
		return clone;
	}
	//このインスタンスの新しいクラスを作成する
	public cRdmEventChusenDataBase CreateData()
	{
		return new cRdmEventChusenDataBase(this);
	}
	//ゲッター
	public int GetCkind(){return ckind;}
	public string GetFname(){return fname;}
	public int GetRitu(){return ritu;}
	public int GetRank(){return rank;}
	public int GetJoken(){return joken;}

	//セッター
	public void SetRitu(int set_ritu){ ritu = set_ritu; }

	//ログ出力
	public void Log()
	{
		Debug.Log("ckind:"+ckind);
		Debug.Log("fname:"+fname);
		Debug.Log("ritu:"+ritu);
		Debug.Log("rank:"+rank);
		Debug.Log("joken:"+joken);
	}
	//もらった種別とランクと特殊条件をチェック
	public bool check(int _ckind, int _rank, int _joken)
	{
		//もらった種別と、このデータの種別が同じか
		//もらった種別が2以下しか取らず、そのとき違う種別のもの(ckindが100)があれば無しでとばす
		bool isok=true;//OKのフラグ
		// A requested kind of 2 or less rejects entries whose kind is above 2; otherwise the kinds
		// must be equal. For example, _ckind 1 with ckind 3 fails here.
		if(_ckind<=2 && ckind>2)
		{
			isok=false;//処置なし。
		}
		else if(ckind!=_ckind)
		{
			isok=false;//違う種別と判断し、無しでとばす
		}

		//もらったランクよりもこのデータのランクが高いか
		if(rank>_rank)
		{
			isok=false;//高い場合無しでとばす
		}

		//jokenについて0は特に条件がないので判定しない
		if(joken>0 && joken!=_joken)
		{
			// A joken of 0 accepts any request. All three checks run, and a failure in any one of
			// them gives false.
			isok=false;//特殊条件と合って無い場合無しでとばす
		}

		//条件満たせていたらtrue、無理だったらfalseを返す
		return isok;
	}
	//ファイル内容を合わせる
    public void changeDataForManager(int mane_id, cManagerCharData.Parameta mane_data)
	{
		// Later check calls compare against this manager id.
		ckind = mane_id;
		
		//ファイルの中身が違うものがあったので第一位置,kindの内容差っくごっぞ。。。
		System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();

		string kind = mane_data.kind;
		// The new name is the manager's kind followed by the stored file name.
		strBuilder.Append(kind);

		strBuilder.Append(fname);

		// Only conditions 1 and 2 fill the placeholders. With kind "A", fname "x_RARE1_RARE2",
		// rare 3, evid 7 and evflg 1, the result is "Ax3307-02".
		if(joken == 1 || joken == 2)
		{
			string rare = string.Empty+mane_data.rare;
			string ev = "01";

			if(mane_data.evid >= 10)
			{
				ev = string.Empty+mane_data.evid;
			}
			else
			{
				ev = "0"+mane_data.evid;
			}

			strBuilder.Replace("_RARE1", rare);
			strBuilder.Replace("_RARE2", rare);
			strBuilder.Append(ev);

			// An evflg other than 0 or 1 adds no suffix.
			if(mane_data.evflg == 0)
			{
				strBuilder.Append("-01");
			}
			else if(mane_data.evflg == 1)
			{
				strBuilder.Append("-02");
			}
		}

		// A second call would put the kind in front again.
		fname = strBuilder.ToString();
	}
}
