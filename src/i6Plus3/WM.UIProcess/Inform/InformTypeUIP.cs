/*
 * Sits between the notice-type pages and InformTypeFacadeProxy. Each data method creates a new
 * proxy per call and forwards its arguments. On an AuthenticationException it calls
 * SessionOverTimeUIP.Logout and returns a neutral value (null, empty string or 0) instead of
 * throwing. The list and filter-SQL calls also pass the lowercased productInfo, which scopes their
 * results to one product. Editing holds a lock on the wm_inform_type record: EditNav checks it out
 * before opening the detail page and BackNav checks it in, while the navigation methods pass Func,
 * ParentNo and Code to the detail page through view.State.
 */
using System;
using System.Collections;
using System.Data;
using i6.BusinessFacade.Inform;
using Hr.DataEntity.Common;
using Hr.UIProcess.Common;
using Hr.UIProcess.UIP;
using NG.UP.Kernel.Security;

namespace WM.UIProcess.Inform
{
	/// <summary>
	/// 公告类型物理层，提供公告类型管理的UI层调用
	/// </summary>
	public class InformTypeUIP 
    {
        /// <summary>
        /// Product key sent with the list and filter-SQL requests; it stays "i6" when the
        /// parameterless constructor is used.
        /// </summary>
        private string productInfo = "i6";

		public InformTypeUIP()
		{
		}

		public InformTypeUIP(string productInfo)
        {
            // Lowercased so that, for example, "I6" and "i6" reach the facade as the same key; a
            // null argument throws a NullReferenceException here.
            this.productInfo = productInfo.ToLower();
        }
		#region "InformTypeUIP interface"
		/// <summary>
		/// 获取列表
		/// </summary>
		/// <param name="sql">查询条件</param>
		public ArrayList GetList(string sql)
		{
			try
			{
                // A fresh proxy is made for every call, and the query is scoped by this instance's
                // productInfo.
                return new InformTypeFacadeProxy().GetListProduct(sql, productInfo);
			}
                catch(AuthenticationException)
            {
                // After logout the caller gets null rather than an empty list, so callers must
                // check for null before iterating.
                SessionOverTimeUIP.Logout();
                return null;
            }

		}

		/// <summary>
		/// 获取记录
		/// </summary>
		///<param name="ccode">编码</param>
		///<returns>公告类型记录</returns>
		public IEntityBase GetInfor(string ccode)
		{
			try
			{
                // Lookup by code takes no product key, unlike GetList.
                return new InformTypeFacadeProxy().GetInfor(ccode);
			}
                catch(AuthenticationException)
            {
                SessionOverTimeUIP.Logout();
                return null;
            }
		}
		
		/// <summary>
		/// 获取查询记录，返回DataTable
		/// </summary>
		///<param name="whereSql">查询条件</param>
		///<returns>公告类型集合</returns>
		public DataTable GetDataTable(string whereSql)
		{
			try
			{
                return new InformTypeFacadeProxy().GetDataTable(whereSql);
			}
                catch(AuthenticationException)
            {
                SessionOverTimeUIP.Logout();
                return null;
            }
		}

		/// <summary>
		/// 根据CNO取得一条记录
		/// </summary>
		/// <param name="cno">CNO</param>
		/// <returns>IEntityBase--wm_inform_type</returns>
		public IEntityBase GetInforByCno(string cno)
		{
			try
			{
				return new InformTypeFacadeProxy().GetInforByCno(cno);
			}
                catch(AuthenticationException)
            {
                SessionOverTimeUIP.Logout();
                return null;
            }
		}

		/// <summary>
		/// 插入一条记录
		/// </summary>
		public string Insert(IEntityBase entity)
		{
			try
			{
				return new InformTypeFacadeProxy().Insert(entity);
			}
                catch(AuthenticationException)
            {
                SessionOverTimeUIP.Logout();
                // An empty string, not null, tells the caller that no record was inserted because
                // the session ended.
                return "";
            }

		}

		/// <summary>
		/// 删除一条记录
		/// </summary>
		///<param name="cno">编码</param>
		///<returns>大于0:操作成功,0:操作失败</returns>
		public int Delete(string cno)
		{
			
			try
			{
				return new InformTypeFacadeProxy().Delete(cno);
			}
                catch(AuthenticationException)
            {
                SessionOverTimeUIP.Logout();
                // Returning 0 matches the facade's "operation failed" value, so a caller cannot
                // tell an expired session from a failed delete.
                return 0;
            }
		}

		/// <summary>
		/// 更新记录
		/// </summary>
		///<param name="entity">架构:DispatchTypeEntity</param>
		public int Update(IEntityBase entity)
		{	
			try
			{
				return new InformTypeFacadeProxy().Update(entity);
			}
                catch(AuthenticationException)
            {
                SessionOverTimeUIP.Logout();
                return 0;
            }

		}

		/// <summary>
		/// 取得过滤器中的SQL语句
		/// </summary>
		/// <returns>String</returns>
		public string GetCommHelpFilterSql()
		{
			try
			{
                // Uses the instance's productInfo, which the constructor lowercased.
                return new InformTypeFacadeProxy().GetCommHelpFilterSql(productInfo);
			}
                catch(AuthenticationException)
            {
                SessionOverTimeUIP.Logout();
                return null;
            }
		}

		/// <summary>
		/// Overload for a caller-chosen product; the parameter shadows the field and is passed on
		/// as given, without lowercasing.
		/// </summary>
		public string GetCommHelpFilterSql(string productInfo)
		{
			try
			{
                return new InformTypeFacadeProxy().GetCommHelpFilterSql(productInfo);
			}
                catch(AuthenticationException)
            {
                SessionOverTimeUIP.Logout();
                return null;
            }
		}
		#endregion
		#region "atom method"
		/// <summary>
		/// 签退并解锁
		/// </summary>
		/// <param name="ccode">编码</param>
		public void CheckIn(string ccode)
		{
			// Releases the lock that CheckOut took on this code in the wm_inform_type table.
			CrmFuncAdapter.CheckIn("wm_inform_type", ccode);
		}

		/// <summary>
		/// 签出
		/// </summary>
		/// <param name="ccode">编码</param>
		public bool CheckOut(string ccode)
		{
			// Returns false when the lock cannot be taken; EditNav relies on this to refuse
			// editing.
			return CrmFuncAdapter.CheckOut("wm_inform_type", ccode);		
		}
		#endregion

		#region "Navigate method"
		/// <summary>
		/// 导航到公告类型新增画面
		/// </summary>
		///<param name="view">视图接口</param>
		public void AddNav(IView view)
		{
            view.State["Func"] = NavType.Add;
            // ParentNo is cleared so that a value left by an earlier AddChildNav does not turn a
            // top-level add into a child add.
            view.State["ParentNo"] = null;
			UIPManager.Navigate(view,OpenModelMode.stack,"WM.Presentation.Inform.InformTypeDetailPage");
		}

		/// <summary>
		/// 导航到下级新增
		/// </summary>
		///<param name="view">视图接口</param>
		public void AddChildNav(IView view,string parentNo)
		{
            // The detail page receives the parent's number together with Add mode, so the new type
            // is created under that parent.
            view.State["ParentNo"] = parentNo;
            view.State["Func"] = NavType.Add;
			UIPManager.Navigate(view,OpenModelMode.stack,"WM.Presentation.Inform.InformTypeDetailPage");
		}

		/// <summary>
		/// 导航到公告类型修改画面
		/// </summary>
		///<param name="view">视图接口</param>
		///<param name="ccode">公告类型编号</param>
		public bool EditNav(IView view,string ccode)
		{
			// The lock is taken first; if it fails, nothing is written to view.State, no
			// navigation happens, and false is returned for the caller to report.
			if (!CheckOut(ccode)) return false;

            view.State["Func"] = NavType.Edit;
            view.State["Code"] = ccode;
			UIPManager.Navigate(view,OpenModelMode.stack,"WM.Presentation.Inform.InformTypeDetailPage");
			return true;
		}

		/// <summary>
		/// 导航到公告类型查看画面
		/// </summary>
		///<param name="view">视图接口</param>
		///<param name="ccode">公告类型编号</param>
		public void ViewNav(IView view,string ccode)
		{
            view.State["Func"] = NavType.View;
            // Viewing takes no lock, so BackNav's check-in after a view releases nothing this
            // class acquired.
            view.State["Code"] = ccode;
			UIPManager.Navigate(view,OpenModelMode.stack,"WM.Presentation.Inform.InformTypeDetailPage");
		}

		/// <summary>
		/// 返回列表画面
		/// </summary>
		///<param name="view">视图接口</param>
		/// <param name="ccode">公告类型编号</param>
		public void BackNav(IView view,string ccode)
		{
			// The lock is released only for a non-blank code, so an add flow, which never locked
			// anything, can pass null or blank.
			if (ccode!=null&&ccode.Trim()!="")CheckIn(ccode);
			UIPManager.Navigate(view,OpenModelMode.stack,"WM.Presentation.Inform.InformTypeListPage");
		}
		#endregion
	}
}
