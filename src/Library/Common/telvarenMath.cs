using UnityEngine;
using System;

namespace Library.Common
{
	using Random = global::System.Random;

	/// <summary>
	/// HLSLの組み込み関数を一部実装
	/// </summary>
	internal class telvarenMath
	{
	    public const float PI_HALF = 90 * Mathf.Deg2Rad;
	    public const float PI_TWO = 360 * Mathf.Deg2Rad;

		/// <summary>
		/// DegをRadに変換
		/// </summary>
		/// <param name="deg">Degの角度</param>
		/// <returns>Radに変換した値を返す</returns>
		public static float ToRad(float deg){
			return deg * Mathf.PI / 180.0f;
		}

		/// <summary>
		/// RadをDegに変換
		/// </summary>
		/// <param name="rad">Radの角度</param>
		/// <returns>Degに変換した値を返す</returns>
		public static float ToDeg(float rad){
			return rad * 180.0f/Mathf.PI;
		}

	    /// <summary>
	    /// ラジアンを 0 <= radian < PI*2に正規化する
	    /// </summary>
	    /// <param name="radian">ラジアン値</param>
	    /// <returns></returns>
	    public static float GetNormalRadian(float radian)
	    {
	        //0 <= radian < PI*2
	        if (radian < 0 || radian >= PI_TWO)
	        {
	            // The cast truncates toward zero, so a negative input stays negative after the
	            // subtraction and is wrapped by adding PI_TWO. Example: 7 rad becomes 7 - 6.283 =
	            // 0.717, and -1 rad becomes -1 + 6.283 = 5.283.
	            int val = (int)(radian / PI_TWO);
	            radian -= val * PI_TWO;
	            if (radian < 0)
	            {
	                radian = PI_TWO + radian;
	            }
	        }

	        return radian;
	    }

	    /// <summary>
	    /// ２つのラジアンの差分を算出する
	    /// 
	    /// </summary>
	    /// <param name="radian1"></param>
	    /// <param name="radian2"></param>
	    /// <returns>-180 <= result <= 180</returns>
	    public static float GetRadianDifferece(float radian1, float radian2)
	    {
	        // Returns radian1 minus radian2 taken the short way round, in [-PI, PI]. Example: 350°
	        // and 10° give -20°, while 10° and 350° give +20°.
	        float val = 0.0f;
            val = GetNormalRadian(radian1) - GetNormalRadian(radian2);
            float val2 = Math.Abs(val);
            if (val2 > ToRad(180.0f))
            {
                // Past half a turn the magnitude becomes the negated complement, so the sign swap
                // below points the other way round the circle.
                val2 = -(ToRad(360.0f) - val2);
            }

	        //val の符号を維持する
	        return (val < 0) ? -val2 : val2;
	    }

		/// <summary>
		/// Vecter3同士のかけ算
		/// left[i] = left[i]*right[i]
		/// </summary>
		/// <param name="left">Vecter3の左辺値</param>
		/// <param name="right">Vecter3の右辺値</param>
		public static void MultiplyVector3(ref Vector3 left, Vector3 right){
			left.x = left.x * right.x;
			left.y = left.y * right.y;
			left.z = left.z * right.z;
		}

		/// <summary>
		/// Vecter3と行列のかけ算
		/// left[i] = left[0]*right[i][0] + left[1]*right[i][1] + left[2]*right[i][2]
		/// </summary>
		/// <param name="left">Vecter3の左辺値</param>
		/// <param name="right">Vecter3の右辺値</param>
		public static void MultiplyVector3(ref Vector3 left, Matrix4x4 right){
			Vector3 src = left;
			left.x = right.m00*src.x + right.m01*src.y + right.m02*src.z;
			left.y = right.m10*src.x + right.m11*src.y + right.m12*src.z;
			left.z = right.m20*src.x + right.m21*src.y + right.m22*src.z;
		}

		/// <summary>
		/// Vecter3の長さを求める
		/// </summary>
		/// <param name="vec">Vecter3</param>
		/// <returns>長さを返す</returns>
		public static float LengthVector3(Vector3 vec){
			return Mathf.Sqrt(vec.x*vec.x + vec.y*vec.y + vec.z*vec.z);
		}

		/// <summary>
		/// Vector3同士の球面線形補間
		/// </summary>
		/// <param name="start">始点のベクトル</param>
		/// <param name="end">終点のベクトル</param>
		/// <param name="t">補間係数[0.0,1.0]</param>
		/// <returns>球面線形補間したベクトルを返す</returns>
		public static Vector3 SlerpVector3(Vector3 start,Vector3 end,float t){
			// Equal inputs return early, since identical directions would make sinAngle zero
			// below.
			if(start == end){
				return start;
			}
			// The original vectors are kept so the result blends their lengths, while the angle
			// comes from the unit directions.
			Vector3 save_s = start;
			Vector3 save_e = end;
			
			if(LengthVector3(start) != 0.0f)start.Normalize();
			if(LengthVector3(end) != 0.0f)end.Normalize();
			
			// Vectors that differ only in length share a direction, which would also make sinAngle
			// zero.
			if(start == end){
				return save_s;
			}

			float angle = (float)Math.Acos(Vector3.Dot(start,end));
			float sinAngle = (float)Math.Sin(angle);
			float frStart = (float)Math.Sin(angle * (1.0f-t));
			float frEnd = (float)Math.Sin(angle*(t));

			Vector3 slerp = (frStart * save_s + frEnd * save_e)/sinAngle;
			return slerp;
		}

		/// <summary>
		/// 座標間の角度を求める
		/// </summary>
		/// <param name="at">角度の始点とするベクトル</param>
		/// <param name="target">角度の終点とするベクトル</param>
		/// <param name="bRadian">true:ラジアンを返す</param>
		/// <returns>角度を返す</returns>
		public static float GetAngle(Vector2 at,Vector2 target,bool bRadian){
			Vector2 direction = target - at;

			// The Vector2 converts to a Vector3 with z = 0. Coincident points give 0 instead of
			// dividing by a zero length.
			if(LengthVector3(direction)==0){
				return 0;
			}

			// Acos yields 0 to 180 degrees, and a negative y mirrors it to 180 to 360, so the
			// result runs counterclockwise from +x in [0, 360). Example: direction (0, -1) gives
			// 270.
			float angle = (float)Math.Acos(direction.x / Math.Sqrt(direction.x * direction.x + direction.y * direction.y));
			angle = ToDeg(angle);

			if(direction.y < 0){
				angle = 360.0f - angle;
			}

			if(bRadian){
				angle = ToRad(angle);
			}

			return angle;
		}

		/// <summary>
		/// 楕円上の点を求める
		/// </summary>
		/// <param name="vec">normalized単位ベクトル</param>
		/// <param name="ellipse">楕円の大きさを表したベクトル</param>
		/// <returns></returns>
		public static Vector2 GetEllipsePoint(Vector2 vec,Vector2 ellipse){
			// For vec (1, 0) and ellipse (a, b) this gives (a, 0); for (0, 1) it gives (0, b).
			float div = Mathf.Sqrt(Mathf.Pow(vec.x*ellipse.x,2.0f) + Mathf.Pow(vec.y*ellipse.y,2.0f));

			return new Vector2(vec.x*Mathf.Pow(ellipse.x,2.0f)/div,vec.y*Mathf.Pow(ellipse.y,2.0f)/div);
		}

		/// <summary>
		/// 頂点法線、従法線のベクトルから接線ベクトルを作る
		/// </summary>
		/// <param name="normal"></param>
		/// <param name="binormal"></param>
		/// <returns></returns>
		public static Vector3 GetTangent(Vector3 normal,Vector3 binormal){
			// A parallel normal and binormal give a zero cross product, which stays zero after
			// Normalize.
			Vector3 tangent = Vector3.Cross(normal,binormal);
			tangent.Normalize();
			return tangent;
		}

		/// <summary>
		/// クイックソート
		/// </summary>
		/// <param name="num">ソートしたい配列</param>
		/// <param name="type">ソートの種類</param>
		/// <returns>ソートしたときの配列のインデックスを小さい順ソートのときの配列順に格納している</returns>
		public static int[] QuickSort(ref int[] num,eOrderType type){
			// no starts as the identity and receives every swap made to num, so no[k] is the
			// original index of the value now at position k. num itself is reordered in place.
			int[] no = new int[num.Length];
			for(int ii=0; ii<no.Length; ii++)no[ii]=ii;
			QSort(ref num,ref no,0,num.Length-1,type);
			return no;
		}

		/// <summary>
		/// クイックソートの再帰呼出し
		/// </summary>
		/// <param name="n">配列</param>
		/// <param name="no">配列のインデックスを格納している</param>
		/// <param name="i">整列する配列の上限</param>
		/// <param name="j">整列する配列の下限</param>
		private static void QSort(ref int[] n,ref int[] no,int i,int j,eOrderType type)
		{
			delPivot fnPivot = new delPivot(
				(int[] nn,int ii,int jj) =>
				{
				// Finds the first value that differs from nn[ii] and returns the index of the
				// larger of the two. It returns -1 when the whole range holds one value and needs
				// no sorting.
				int liPivot = ii + 1;
				for( ; liPivot <= jj; liPivot++){
					if( nn[ii] != nn[liPivot] )break;
				}
				if( liPivot > jj )return -1;
				if( nn[ii] >= nn[liPivot] )return ii;
				else return liPivot;
				}
			);
			
			delPartition fnPartition = new delPartition(
				delegate(ref int[] nn,ref int[] nno,int ii,int jj,int x,eOrderType ttype)
				{
					int lii = ii;
					int ljj = jj;

					// With Ascending, values < x gather left of the returned index and values >= x
					// to its right; Descending does the reverse.
					for( ; lii <= ljj; lii++, ljj--)
					{		
						switch(ttype){
						case eOrderType.Ascending:
							for( ; lii <= jj && nn[lii] < x; lii++);
							for( ; ljj >= ii && nn[ljj] >= x; ljj--);
							break;
						case eOrderType.Descending:
							for( ; lii <= jj && nn[lii] >= x; lii++);
							for( ; ljj >= ii && nn[ljj] < x; ljj--);
							break;
						}
						
						if( lii > ljj )break;
						
						int tmpno = nno[lii];
						nno[lii] = nno[ljj];
						nno[ljj] = tmpno;
						
						int tmpn = nn[lii];
						nn[lii] = nn[ljj];
						nn[ljj] = tmpn;

					}
					return lii;
				}
			);
		
			// Because x is the larger of two distinct values, both parts hold at least one
			// element, so each recursion narrows the range. An empty array reaches the pivot with
			// j = -1, gets -1 back and stops.
			if( i == j ) return;
			int iP = fnPivot(n,i,j);
			if( iP != -1 ){
	            int k = fnPartition(ref n, ref no, i, j, n[iP], type);
	            QSort(ref n, ref no, i, k-1, type);
	            QSort(ref n, ref no, k, j, type);
			}
			return;
		}

		private delegate int delPivot(int[] num, int i, int j);
		private delegate int delPartition(ref int[] num,ref int[] no,int i,int j,int x,eOrderType type);


		/// <summary>
		/// ベジエ曲線で補間する
		/// </summary>
		/// <param name="start">始点</param>
		/// <param name="end">終点</param>
		/// <param name="amount">0^1で調整すると終点に近づくにしたがって変化が遅くなる</param>
		/// <param name="coefficient">補間係数0.0～1.0A</param>
		/// <param name="offset">曲線が途中で折れ曲がる程度0.5だと均等、1.0だと終点まで曲線</param>
		/// <param name="accelerate">変化加速ON/OFF</param>
		/// <returns></returns>
		public static float Bezier3(float start,float end,float amount,float coefficient,float offset,bool accelerate){
			// amount and offset are clamped to [0, 1] before use.
			if(amount>1.0f)amount=1.0f;
			else if(amount<0)amount=0.0f;

			if(offset>1.0f)offset=1.0f;
			else if(offset<0)offset=0.0f;

			float value = end-start;

			// Only the y of the blended Vector2 is returned, so accelerate picks tc or tb as the
			// control value. Example: with start 0, end 10, offset 0.5, coefficient 1 and amount
			// 0.5, the result is 2.5 with accelerate and 7.5 without; coefficient 0 gives a
			// straight 5.
			float ta = start + offset*value;
			float tb = ta + (1.0f-offset)*Math.Abs(value)*coefficient;
			float tc = ta - offset*Math.Abs(value)*coefficient;

			Vector2 p1 = new Vector2(tb,tc);
			if(!accelerate)p1 = new Vector2(tc,tb);

			return (new Vector2(start,start)*Mathf.Pow(1-amount,2) + 2 * p1 * amount * (1-amount) + new Vector2(end,end) * Mathf.Pow(amount,2)).y;
		}

		/// <summary>
		/// ベジエ曲線で補間する
		/// </summary>
		/// <param name="start">始点</param>
		/// <param name="end">終点</param>
		/// <param name="amount">2^2で調整すると終点に近づくにしたがって変化が遅くなる</param>
		/// <param name="coefficient">補間係数0.0～1.0</param>
		/// <param name="offset1">ベジエ曲線の中間点を等分するoffset1[始点-offset1（11..11）中間点 offset2-end（22..22）]</param>
		/// <param name="offset2">ベジエ曲線の中間点を等分するoffset2[始点-offset1 中間点  offset2-end]</param>
		/// <param name="accelerate1">変化加速ON/OFF</param>
		/// <param name="accelerate2">変化加速ON/OFF</param>
		/// <returns></returns>
		public static float Bezier4(float start,float end,float amount,float coefficient,float offset1,float offset2,bool accelerate1,bool accelerate2){
			if(amount>1.0f)amount=1.0f;
			else if(amount<0)amount=0.0f;
			
			if(offset1>1.0f)offset1=1.0f;
			else if(offset1<0)offset1=0.0f;
			
			if(offset2>1.0f)offset2=1.0f;
			else if(offset2<0)offset2=0.0f;
			
			// As in Bezier3, only y components reach the result: p1 uses tb, or ta when
			// accelerate1 is false, and p2 uses td, or tc when accelerate2 is false.
			float ta = start + offset1*(end-start)+((offset2-offset1)/2.0f)*(end-start)*coefficient;
			float tb = start + offset1*(end-start)-((offset1)*(end-start)*coefficient);
			float tc = start + offset2*(end-start)+((1.0f-offset2)*(end-start)*coefficient);
			float td = start + offset2*(end-start)-(((offset2-offset1)/2.0f)*(end-start)*coefficient);
			

			Vector2 p1 = new Vector2(ta,tb);
			Vector2 p2 = new Vector2(tc,td);
			if(!accelerate1)p1 = new Vector2(tb,ta);
			if(!accelerate2)p2 = new Vector2(td,tc);
		    
		    return (new Vector2(start,start)*Mathf.Pow(1-amount,3) + 3 * p1 * amount * (float)Math.Pow(1-amount,2) + 3 * p2 * (float)Math.Pow(amount,2)*(1-amount) + new Vector2(end,end) * Mathf.Pow(amount,3)).y;
		}

		/// <summary>
		/// 0～1でclampする
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static float Saturate(float value){
		    return (value<0)?0:(value>1)?1:value;
		}

		/// <summary>
		/// Step[0-1]
		/// </summary>
		/// <param name="v1"></param>
		/// <param name="v2"></param>
		/// <returns></returns>
		public static bool Step(float v1,float v2){
		    return v1 >= v2;
		}

		/// <summary>
		/// 値と倍率値を取り込んでその累乗結果を返す
		/// result = value ^ (2.0 * exp)
		/// </summary>
		/// <param name="value"></param>
		/// <param name="exp"></param>
		/// <returns></returns>
		public static float Ldexp(float value,float exp){
		    return Mathf.Pow(value,2.0f*exp);
		}

		/// <summary>
		/// 値を小数と整数に分け、小数の値を返す。
		/// </summary>
		/// <param name="value"></param>
		/// <param name="ip"></param>
		/// <returns></returns>
		public static float Modf(float value,out int ip){
		    ip = (int)value;
		    return value - ip;
		}

		/// <summary>
		/// いずれかの要素がゼロ以外の場合は True。そうでない場合は False。
		/// </summary>
		/// <param name="value">順にひとつの値または値のベクトル</param>
		/// <returns></returns>
		public static bool Any(Vector2 value){
		    // A NaN component compares unequal to 0, so it counts as non-zero here and in All.
		    return (value.x != 0 || value.y != 0);
		}
		
		/// <summary>
		/// いずれかの要素がゼロ以外の場合は True。そうでない場合は False。
		/// </summary>
		/// <param name="value">順にひとつの値または値のベクトル</param>
		/// <returns></returns>
		public static bool Any(Vector3 value){
		    return (value.x != 0 || value.y != 0 || value.z !=0);
		}
		
		/// <summary>
		/// いずれかの要素がゼロ以外の場合は True。そうでない場合は False。
		/// </summary>
		/// <param name="value">順にひとつの値または値のベクトル</param>
		/// <returns></returns>
		public static bool Any(Vector4 value){
		    return (value.x != 0 || value.y != 0 || value.z != 0 || value.w != 0);
		}

		/// <summary>
		/// いずれかの要素がゼロ以外の場合は True。そうでない場合は False。
		/// </summary>
		/// <param name="value">順にひとつの値または値のベクトル</param>
		/// <returns></returns>
		public static bool Any(Matrix4x4 value){
		    return (value.m00 != 0 || value.m01 != 0 || value.m02 != 0 || value.m03 != 0
		            ||value.m10 != 0 || value.m11 != 0 || value.m12 != 0 || value.m13 != 0
		            ||value.m20 != 0 || value.m21 != 0 || value.m22 != 0 || value.m23 != 0
		            ||value.m30 != 0 || value.m31 != 0 || value.m32 != 0 || value.m33 != 0);
		}
		
		/// <summary>
		/// いずれかの要素がゼロ以外の場合は True。そうでない場合は False。
		/// </summary>
		/// <param name="value">順にひとつの値または値のベクトル</param>
		/// <returns></returns>
		public static bool Any(int value){
		    return (value != 0)?true:false;
		}
		
		/// <summary>
		/// いずれかの要素がゼロ以外の場合は True。そうでない場合は False。
		/// </summary>
		/// <param name="value">順にひとつの値または値のベクトル</param>
		/// <returns></returns>
		public static bool Any(float value){
		    return (value != 0)?true:false;
		}
		
		/// <summary>
		/// いずれかの要素がゼロ以外の場合は True。そうでない場合は False。
		/// </summary>
		/// <param name="value">順にひとつの値または値のベクトル</param>
		/// <returns></returns>
		public static bool Any(bool value){
		    return value;
		}

		/// <summary>
		/// すべての要素がゼロ以外の場合は True。そうでない場合は False。
		/// </summary>
		/// <param name="value">順にひとつの値または値のベクトル</param>
		/// <returns></returns>
		public static bool All(Vector2 value){
		    return (value.x != 0 && value.y != 0);
		}
		
		/// <summary>
		/// すべての要素がゼロ以外の場合は True。そうでない場合は False。
		/// </summary>
		/// <param name="value">順にひとつの値または値のベクトル</param>
		/// <returns></returns>
		public static bool All(Vector3 value){
		    return (value.x != 0 && value.y != 0 && value.z != 0);
		}
		
		/// <summary>
		/// すべての要素がゼロ以外の場合は True。そうでない場合は False。
		/// </summary>
		/// <param name="value">順にひとつの値または値のベクトル</param>
		/// <returns></returns>
		public static bool All(Vector4 value){
		    return (value.x != 0 && value.y != 0 && value.z != 0 && value.w != 0);
		}

		/// <summary>
		/// すべての要素がゼロ以外の場合は True。そうでない場合は False。
		/// </summary>
		/// <param name="value">順にひとつの値または値のベクトル</param>
		/// <returns></returns>
		public static bool All(Matrix4x4 value){
		    return (value.m00 != 0 && value.m01 != 0 && value.m02 != 0 && value.m03 != 0
		        &&value.m10 != 0 && value.m11 != 0 && value.m12 != 0 && value.m13 != 0
		        &&value.m20 != 0 && value.m21 != 0 && value.m22 != 0 && value.m23 != 0
		        &&value.m30 != 0 && value.m31 != 0 && value.m32 != 0 && value.m33 != 0);
		}
		
		/// <summary>
		/// すべての要素がゼロ以外の場合は True。そうでない場合は False。
		/// </summary>
		/// <param name="value">順にひとつの値または値のベクトル</param>
		/// <returns></returns>
		public static bool All(int value){
		    return (value != 0)?true:false;
		}
		
		/// <summary>
		/// すべての要素がゼロ以外の場合は True。そうでない場合は False。
		/// </summary>
		/// <param name="value">順にひとつの値または値のベクトル</param>
		/// <returns></returns>
		public static bool All(float value){
		    return (value != 0)?true:false;
		}
		
		/// <summary>
		/// すべての要素がゼロ以外の場合は True。そうでない場合は False。
		/// </summary>
		/// <param name="value">順にひとつの値または値のベクトル</param>
		/// <returns></returns>
		public static bool All(bool value){
		    return value;
		}

		/// <summary>
		/// 浮動小数点値を最も近い整数へ四捨五入する。
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static int Round(float value){
		    return (int)((Math.Abs(value-(int)value) >= 0.5f)?value+Math.Sign(value):value);
		}
		
		/// <summary>
		/// 角度の正弦と余弦を求める。
		/// </summary>
		/// <param name="value"></param>
		/// <param name="s"></param>
		/// <param name="c"></param>
		public static void Sincos(float value,out float s,out float c){
		    s = Mathf.Sin(value);
		    c = Mathf.Cos(value);
		}
		
		/// <summary>
		/// ディグリ単位をラジアンに変換する。
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static float Radians(float value){
		    return value * 0.017453292f;
		}
		
		/// <summary>
		/// ラジアンで表される角度をディグリに対応させて返す。
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static float Degrees(float value){
		    return value * 57.29578f;
		}

		/// <summary>
		/// 第 3 引数の左右の値の間で線形補間する。補間係数は [0..1] の範囲で指定する（これにより、第 1 と第 2 の値の間の任意の値を返すことができる）。
		/// </summary>
		/// <param name="value1"></param>
		/// <param name="value2"></param>
		/// <param name="t"></param>
		/// <returns></returns>
		public static Vector3 Lerp(Vector3 value1,Vector3 value2,float t){
			return value1*(1.0f-t) + value2*(t);
		}
	}
}
