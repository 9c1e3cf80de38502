/*
 * Collects notification entries, each a send type with an argument array, for a subject to pass
 * on. MarkSent flags the current batch so that the next Add empties the list before appending,
 * while the indexer, Count and Clear work at any time.
 */
using System.Collections.Generic;
using Library.Common;

namespace Library.DesignPattern
{
	/// <summary>
	/// 通知データ
	/// </summary>
	public class cSubjectData
	{
		/// <summary>
		/// 通知１件
		/// </summary>
		public class cData
		{
			public telvarenDefine.eSendType Command { get; private set; }
			public object[] Argument { get; private set; }

			public cData( telvarenDefine.eSendType command, object[] argument )
			{
				Command		= command;
				Argument	= argument;
			}
		}

		List<cData> m_Data = new List<cData>();

		/// <summary>
		/// 送信済み(次のAddで前回分を捨てる)
		/// </summary>
		bool m_IsSent = false;

		public cData this[ int index ] { get { return m_Data[ index ]; } }

		public int Count()
		{
			return m_Data.Count;
		}

		/// <summary>
		/// 追加。送信後の最初の追加は前回送った分を捨ててから積む。
		/// </summary>
		public void Add( telvarenDefine.eSendType command, params object[] argument )
		{
			if( m_IsSent )
			{
				m_Data.Clear();
				m_IsSent = false;
			}
			// Calling Add(command) with no extra arguments stores an empty array, not null.
			m_Data.Add( new cData( command, argument ) );
		}

		public void Clear()
		{
			m_Data.Clear();
			m_IsSent = false;
		}

		/// <summary>
		/// 送信済みにする(データは次のAddまで残るので同じ内容を何度でも送れる)
		/// </summary>
		public void MarkSent()
		{
			m_IsSent = true;
		}
	}
}
