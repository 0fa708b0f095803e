// 替身(stand-in)：宿主的页面导航 Hr.UIProcess.UIP。只把目标页面、打开方式和参数放进视图的State，由调用方和下一页读取。
using System.Collections;

namespace Hr.UIProcess.UIP
{
	/// <summary>
	/// 视图接口，由调用的页面实现
	/// </summary>
	public interface IView
	{
		/// <summary>
		/// 传给下一页的状态
		/// </summary>
		Hashtable State { get; }
	}

	/// <summary>
	/// 页面打开方式
	/// </summary>
	public enum OpenModelMode
	{
		stack,
		quote
	}

	/// <summary>
	/// 导航功能类型
	/// </summary>
	public enum NavType
	{
		Add,
		Edit,
		View,
		Adjust
	}

	/// <summary>
	/// 页面导航
	/// </summary>
	public class UIPManager
	{
		/// <summary>
		/// 导航到页面：记下页面和打开方式
		/// </summary>
		public static void Navigate(IView view, OpenModelMode mode, string page)
		{
			view.State["OpenModelMode"] = mode;
			view.State["Page"] = page;
		}

		/// <summary>
		/// 设置传给下一页的参数
		/// </summary>
		public static void SetParmString(IView view, string name, string value)
		{
			view.State[name] = value;
		}
	}
}
