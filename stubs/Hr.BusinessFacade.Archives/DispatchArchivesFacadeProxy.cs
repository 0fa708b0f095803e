// 替身(stand-in)：档案模块的发文档案业务层 Hr.BusinessFacade.Archives，表hr_dispatch_archives。
using Hr.DataEntity.Common;
using i6.BusinessFacade.Inform;

namespace Hr.BusinessFacade.Archives
{
	/// <summary>
	/// 发文档案
	/// </summary>
	public class DispatchArchivesFacadeProxy
	{
		/// <summary>
		/// 按编码取得发文档案
		/// </summary>
		public IEntityBase GetInfo(string code)
		{
			return DbHelper.Info("select * from hr_dispatch_archives where ccode=@p0", code);
		}

		/// <summary>
		/// 按cno取得发文档案
		/// </summary>
		public IEntityBase GetInforByCno(string cno)
		{
			return DbHelper.Info("select * from hr_dispatch_archives where cno=@p0", cno);
		}

		/// <summary>
		/// 发布档案
		/// </summary>
		public int Publish(string code)
		{
			return DbHelper.Execute("update hr_dispatch_archives set cpublish='1' where ccode=@p0", code);
		}
	}
}
