// 替身(stand-in)：平台的"我的任务"接口 i6.PBS.Interfaces。
using System.Data;

namespace i6.PBS.Interfaces
{
	/// <summary>
	/// 我的任务
	/// </summary>
	public interface IMyTask
	{
		/// <summary>
		/// 任务数
		/// </summary>
		int GetTaskCount();

		/// <summary>
		/// 任务列表
		/// </summary>
		DataTable GetTaskInfoList();
	}

	/// <summary>
	/// 任务列表
	/// </summary>
	public interface ITaskList
	{
	}
}
