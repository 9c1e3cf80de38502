/*
 * Pairs creation from an input value with destruction through a reference parameter.
 */
namespace Library.DesignPattern
{
	/// <summary>
	/// 生成と破棄を受け持つ工場
	/// </summary>
	public interface IFactory<TIn, TOut>
	{
		TOut Create( TIn rtti );
		void Destroy( ref TOut obj );
	}
}
