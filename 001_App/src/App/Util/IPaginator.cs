/*
 * Untyped view of a paged list, so a view can bind to one without knowing its item type;
 * Paginator<T> implements it.
 */
using System.Collections;

namespace App.Util
{
	/// <summary>
	/// ページ単位で読み込むリスト。バインドするViewはこの型で受け取る
	/// </summary>
	public interface IPaginator
	{
		void Init(int page, int perpage);
		IList GetList();
		int LastPage();
		bool IsLast();
		int total { get; }
	}
}
