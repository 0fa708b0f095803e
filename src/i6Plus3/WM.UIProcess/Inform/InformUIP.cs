/*
 * Forwards notice operations from the pages to InformFacadeProxy, and dispatch-archive operations
 * to DispatchArchivesFacadeProxy, creating a new proxy per call. Most data methods catch
 * AuthenticationException, call SessionOverTimeUIP.Logout and return null, an empty string, 0 or
 * false instead of throwing. List and paging queries carry the lowercased productInfo, while
 * single-record and reply calls do not. Edit and adjust navigation check out a lock on the
 * wm_inform_main record, which BackNav checks back in. The navigation methods pass FuncMode and
 * Code through view.State, and the task interfaces report a count of new notices.
 */
using System;
using System.Data;
using System.Collections;
using i6.BusinessFacade.Inform;
using Hr.DataEntity.Common;
using Hr.UIProcess.Common;
using Hr.UIProcess.UIP;
using NG.UP.Kernel.Security;

namespace WM.UIProcess.Inform
{
	/// <summary>
	/// 通知公告物理层，提供通知公告管理的UI层调用
	/// </summary>
	public class InformUIP : i6.PBS.Interfaces.IMyTask, i6.PBS.Interfaces.ITaskList
	{
        /// <summary>
        /// Product key for the list and paging queries; it stays "i6" unless the other constructor
        /// supplies one.
        /// </summary>
        private string productInfo = "i6";
		public InformUIP()
		{
		}
		
		public InformUIP(string productInfo)
        {
            // Lowercased so keys differing only in case reach the facade alike; a null argument
            // throws a NullReferenceException here.
            this.productInfo = productInfo.ToLower();
        }

		#region "InformUIP interface"
		/// <summary>
		/// 获取公告列表
		/// </summary>
		/// <returns>公告集合</returns>
		public ArrayList GetPublicList()
		{
			try
			{
				// An empty filter asks for the product's public list without extra conditions; the
				// overload it calls already handles a session timeout and returns null.
				return GetPublicList("");
			}
                catch(AuthenticationException)
            {
                SessionOverTimeUIP.Logout();
                return null;
            }
        }
			
		/// <summary>
		/// 获取公告列表
		/// </summary>
		/// <param name="whereSql">查询条件</param>
		/// <returns>公告集合</returns>
		public ArrayList GetPublicList(string whereSql)
		{
			try
			{
                // Calls GetPublicListProduct, a separate facade query from the GetListProduct used
                // by GetList; both carry the product key.
                return new InformFacadeProxy().GetPublicListProduct(whereSql, productInfo);
			}
                catch(AuthenticationException)
            {
                SessionOverTimeUIP.Logout();
                return null;
            }
		}

		/// <summary>
		/// 获取公告列表
		/// </summary>
		/// <param name="whereSql">查询条件</param>
		/// <returns>公告集合</returns>
		public ArrayList GetList(string whereSql)
		{
			try
			{
                return new InformFacadeProxy().GetListProduct(whereSql, productInfo);
			}
                catch(AuthenticationException)
            {
                SessionOverTimeUIP.Logout();
                return null;
            }
		}

		/// <summary>
		/// 获取公告列表
		/// </summary>
		/// <param name="whereSql">查询条件</param>
		/// <returns>公告打印集合</returns>
		public ArrayList GetBulletinPrintList(string whereSql)
		{
			try
			{
                // The print list comes from its own facade query, scoped to the same product.
                return new InformFacadeProxy().GetBulletinPrintListProduct(whereSql, productInfo);
			}
                catch(AuthenticationException)
            {
                SessionOverTimeUIP.Logout();
                return null;
            }
		}
		
		/// <summary>
		/// 获取查询列表
		/// </summary>
		/// <param name="pageIndex">当前页</param>
		/// <param name="pageSize">页容量</param>
		/// <param name="pageCount">总页数</param>
		/// <param name="qry_sql">查询字符串</param>
		/// <param name="rowCount">记录总数</param>
		/// <returns>记录集</returns>
		public ArrayList GetQueryPageList(ref int pageIndex,int pageSize, ref int pageCount, string qry_sql, ref int rowCount)
		{
			try
			{
                // pageIndex, pageCount and rowCount are passed by ref so the facade can report the
                // page it used and the totals back to the caller's variables.
                return new InformFacadeProxy().GetQueryPageListProduct(ref pageIndex, pageSize, ref pageCount, qry_sql, ref rowCount, productInfo);
			}
                catch(AuthenticationException)
            {
                SessionOverTimeUIP.Logout();
                return null;
            }
		}

		/// <summary>
		/// 根据编码取得一条记录
		/// </summary>
		/// <param name="ccode">编码</param>
		/// <returns>Entity</returns>
		public IEntityBase GetInfor(string ccode)
		{
			try
			{
				// Single-record lookup by code carries no product key.
				return new InformFacadeProxy().GetInfor(ccode);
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
		public string Insert(IEntityBase entity,string virId)
		{
			try
			{
				// virId is passed through unchanged with the entity; the caller gets the facade's
				// string result, or an empty string after logout.
				return new InformFacadeProxy().Insert(entity,virId);
			}
                catch(AuthenticationException)
            {
                SessionOverTimeUIP.Logout();
                return "";
            }

		}
	
		/// <summary>
		/// 插入一条阅读记录
		/// </summary>
		///<param name="code">公告编码</param>
		public void InsertReadRecord(string code)
		{
			try
			{
				// No result comes back from this call, so after a session timeout the logout is
				// its only visible effect.
				new InformFacadeProxy().InsertReadRecord(code);
			}
                catch(AuthenticationException)
            {
                SessionOverTimeUIP.Logout();
            }
			
		}

		/// <summary>
		/// 簽呈通過時修改公告發佈狀態
		/// </summary>
		/// <returns>大於0:操作成功,0:操作失敗</returns>
		public int ApproveUic(string ccode,string ctype)
		{
			try
			{
				// Both the code and ctype are passed through unchanged; 0 is returned on logout,
				// the same value as a failed update.
				return new InformFacadeProxy().ApproveUic(ccode,ctype);
			}
                catch(AuthenticationException)
            {
                SessionOverTimeUIP.Logout();
                return 0;
            }
			
		}
		
		/// <summary>
		/// 删除一条记录
		/// </summary>
		///<param name="ccode">公告编码</param>
		///<returns>大于0:操作成功,0:操作失败</returns>
		public int Delete(string ccode)
		{
			try
			{
				return new InformFacadeProxy().Delete(ccode);
			}
                catch(AuthenticationException)
            {
                SessionOverTimeUIP.Logout();
                return 0;
            }
			
		}
		/// <summary>
		/// 更新记录
		/// </summary>
		///<param name="entity">架构:InformEntity</param>
		public int Update(IEntityBase entity)
		{
			try
			{
				return new InformFacadeProxy().Update(entity);
			}
                catch(AuthenticationException)
            {
                SessionOverTimeUIP.Logout();
                return 0;
            }

		}
		/// <summary>
		/// 公告发布
		/// </summary>
		/// <param name="ccode">公告编码</param>
		///<returns>大于0:操作成功,0:操作失败</returns>
		public int ApproveSend(string ccode)
		{
			//设置发布标志
			try
			{
				// A result of 0 after logout is indistinguishable from the facade reporting that
				// publishing failed.
				return new InformFacadeProxy().ApproveSend(ccode);
			}
                catch(AuthenticationException)
            {
                SessionOverTimeUIP.Logout();
                return 0;
            }

		}

		/// <summary>
		/// 公告取消发布
		/// </summary>
		/// <param name="ccode">公告编码</param>
		///<returns>大于0:操作成功,0:操作失败</returns>
		public int CancelApproveSend(string ccode)
		{
			//设置取消发布标志
			try
			{
				// Same contract as ApproveSend: 0 is returned for both a failed call and an
				// expired session.
				return new InformFacadeProxy().CancelApproveSend(ccode);
			}
                catch(AuthenticationException)
            {
                SessionOverTimeUIP.Logout();
                return 0;
            }

		}

		/// <summary>
		/// 取得一笔信息表记录IA_INFO
		/// </summary>
		/// <param name="cno">编码：cno</param>
		public DataTable GetInfoDt(string cno)
		{
			try
			{
				// Returns the facade's DataTable for this cno, or null after logout.
				return new InformFacadeProxy().GetInfoDt(cno);
			}
                catch(AuthenticationException)
            {
                SessionOverTimeUIP.Logout();
                return null;
            }

		}

		/// <summary>
		/// Paged bulletin query scoped by productInfo; the three ref values are written back by the
		/// facade.
		/// </summary>
		public ArrayList GetBulletinPageList(ref int pageIndex,int pageSize, ref int pageCount, string sqlWhere, ref int rowCount)
		{
			try
			{
                return new InformFacadeProxy().GetBulletinPageListProduct(ref pageIndex, pageSize, ref pageCount, sqlWhere, ref rowCount, productInfo);
			}
                catch(AuthenticationException)
            {
                SessionOverTimeUIP.Logout();
                return null;
            }
		}
		
		public IEntityBase GetDispatchArchivesInfor(string code)
		{
			try
			{
				// Archive lookups go to the archives facade rather than InformFacadeProxy; this
				// one looks up by code, and the next by cno.
				return new Hr.BusinessFacade.Archives.DispatchArchivesFacadeProxy().GetInfo(code);
			}
                catch(AuthenticationException)
            {
                SessionOverTimeUIP.Logout();
                return null;
            }
		}
		
		public IEntityBase GetDispatchArchivesInforByCno(string code)
		{
			try
			{
				return new Hr.BusinessFacade.Archives.DispatchArchivesFacadeProxy().GetInforByCno(code);
			}
                catch(AuthenticationException)
            {
                SessionOverTimeUIP.Logout();
                return null;
            }
		}
		
		public int Publish(string code)
		{
			// Starts at 0 so an expired session returns the same 0 as a failed publish; the return
			// sits outside the try so both paths share it.
			int ret = 0;
			try
			{
				ret = new Hr.BusinessFacade.Archives.DispatchArchivesFacadeProxy().Publish(code);
			}
                catch(AuthenticationException)
            {
                SessionOverTimeUIP.Logout();
            }
			return ret;
		}
		
		public bool CopyDispatchArchivesAttackment(string oldCode,string newCode)
		{
			
			try
			{
				// Both codes are passed to the notice facade; false covers a failed call and an
				// expired session alike.
				return new InformFacadeProxy().CopyDispatchArchivesAttackment(oldCode,newCode);
			}
                catch(AuthenticationException)
            {
                SessionOverTimeUIP.Logout();
                return false;
            }
		}
		
		public ArrayList GetInformUserList(string ccode,ref int pageIndex,int pageSize, ref int pageCount, string whereSql, ref int rowCount)
		{
			try
			{
				// The reply and user listings are filtered by the notice code and whereSql, but
				// not by productInfo.
				return new InformFacadeProxy().GetInformUserList(ccode,ref pageIndex,pageSize,ref pageCount,whereSql,ref rowCount);
			}
                catch(AuthenticationException)
            {
                SessionOverTimeUIP.Logout();
                return null;
            }

		}
		
		public int GetInformUserCount(string ccode,string cattribute)
		{
			try
			{
				// cattribute is passed through as-is to select which users are counted.
				return new InformFacadeProxy().GetInformUserCount(ccode,cattribute);
			}
                catch(AuthenticationException)
            {
                SessionOverTimeUIP.Logout();
                return 0;
            }
		}

		public int GetInformReplyCount(string ccode)
		{
			try
			{
				return new InformFacadeProxy().GetInformReplyCount(ccode);
			}
                catch(AuthenticationException)
            {
                SessionOverTimeUIP.Logout();
                return 0;
            }
		}
		
		public int UpdateInformReply(IEntityBase entity)
		{
			try
			{
				return new InformFacadeProxy().UpdateInformReply(entity);
			}
                catch(AuthenticationException)
            {
                SessionOverTimeUIP.Logout();
                return 0;
            }
		}
		
		public string AddInformReply(IEntityBase entity)
		{
			try
			{
				// Returns the facade's string for the new reply, or an empty string after logout.
				return new InformFacadeProxy().AddInformReply(entity);
			}
                catch(AuthenticationException)
            {
                SessionOverTimeUIP.Logout();
                return "";
            }
		}
		
		public int DeleteInformReply(IEntityBase entity)
		{
			try
			{
				return new InformFacadeProxy().DeleteInformReply(entity);
			}
                catch(AuthenticationException)
            {
                SessionOverTimeUIP.Logout();
                return 0;
            }
		}
		
		
		public IEntityBase GetInformReplyInfo(string ccode)
		{
			try
			{
				return new InformFacadeProxy().GetInformReplyInfo(ccode);
			}
                catch(AuthenticationException)
            {
                SessionOverTimeUIP.Logout();
                return null;
            }
			
		}
		
		public ArrayList GetInformReplyArrayList(string ccode,ref int pageIndex,int pageSize, ref int pageCount, string whereSql, ref int rowCount)
		{
			try
			{
				return new InformFacadeProxy().GetInformReplyArrayList(ccode,ref pageIndex,pageSize,ref pageCount,whereSql,ref rowCount);
			}
                catch(AuthenticationException)
            {
                SessionOverTimeUIP.Logout();
                return null;
            }
		
		}

		/// <summary>
		/// 签退并解锁
		/// </summary>
		/// <param name="ccode">公告编码</param>
		public void CheckIn(string ccode)
		{
			// Releases the lock on this code in the wm_inform_main table, the same table CheckOut
			// locks.
			CrmFuncAdapter.CheckIn("wm_inform_main", ccode);
		}

		/// <summary>
		/// 签出
		/// </summary>
		/// <param name="ccode">公告编码</param>
		public bool CheckOut(string ccode)
		{
			return CrmFuncAdapter.CheckOut("wm_inform_main", ccode);		
		}

		/// <summary>
		/// 导航到公告新增画面
		/// </summary>
		///<param name="view">视图接口</param>
		public void AddNav(IView view)
		{
            view.State["FuncMode"] = NavType.Add;
			// QuerySQL is cleared so that the add page does not pick up a query string left in
			// view.State by an earlier page.
			view.State["QuerySQL"] = null;
			UIPManager.Navigate(view,OpenModelMode.stack,"WM.Presentation.Inform.InformDetailPage");
		}

		/// <summary>
		/// 导航到公告修改画面
		/// </summary>
		/// <param name="view">视图接口</param>
		/// <param name="ccode">公告编码</param>
		public bool EditNav(IView view,string ccode)
		{

			// If the lock cannot be taken, the method returns false without touching view.State or
			// navigating.
			if (!CheckOut(ccode)) return false;

            view.State["FuncMode"] = NavType.Edit;
            view.State["Code"] = ccode;
			UIPManager.Navigate(view,OpenModelMode.stack,"WM.Presentation.Inform.InformDetailPage");
			return true;
		}

		/// <summary>
		/// 导航到公告查看画面
		/// </summary>
		/// <param name="view">视图接口</param>
		/// <param name="ccode">公告编码</param>
		public void ViewNav(IView view,string ccode)
		{
            view.State["FuncMode"] = NavType.View;
            view.State["Code"] = ccode;
			// Viewing takes no lock and opens in quote mode instead of stack, unlike add, edit and
			// adjust.
			UIPManager.Navigate(view,OpenModelMode.quote,"WM.Presentation.Inform.InformDetailPage");
		}

		/// <summary>
		/// 公告预览
		/// </summary>
		/// <param name="view">视图接口</param>
		/// <param name="ccode">公告编码</param>
		public void PreviewNav(IView view,string ccode)
		{
			// The code is encoded with a fixed key before it becomes a page parameter, so
			// InformPreviewPage receives the encoded value rather than the raw code.
			ccode=CommonUIP.Encode(ccode,"ENCODE_KEY_PLACEHOLDER");//加密ccode
			// Passed as a named parameter instead of through view.State, unlike the other
			// navigation methods.
			UIPManager.SetParmString(view,"ccode",ccode);
			UIPManager.Navigate(view,OpenModelMode.quote,"WM.Presentation.Inform.InformPreviewPage");
		}

		/// <summary>
		/// 导航到公告调整画面
		/// </summary>
		///<param name="view">视图接口</param>
		/// <param name="ccode">公告编码</param>
		public bool AdjustNav(IView view,string ccode)
		{
			// Adjust takes the same lock as edit and opens the same detail page; only FuncMode
			// differs.
			if (!CheckOut(ccode)) return false;

            view.State["FuncMode"] = NavType.Adjust;
            view.State["Code"] = ccode;
			UIPManager.Navigate(view,OpenModelMode.stack,"WM.Presentation.Inform.InformDetailPage");
			return true;
		}

		/// <summary>
		/// 返回列表画面
		/// </summary>
		///<param name="view">视图接口</param>
		/// <param name="ccode">公告编码</param>
		public void BackNav(IView view,string ccode)
		{
			// The lock is released only for a non-blank code, so the add flow, which took no lock,
			// can pass null or blank.
			if (ccode!=null&&ccode.Trim()!="")CheckIn(ccode);
			
			UIPManager.Navigate(view,OpenModelMode.stack,"WM.Presentation.Inform.InformListPage");
		}
		#endregion
		#region IMyTask 成员

		public int GetTaskCount()
		{
			// The task count is the facade's new-notice count for the fixed argument "001". There
			// is no AuthenticationException handling here, so a timed-out session surfaces to the
			// caller as an exception.
			return new InformFacadeProxy().GetNewCount("001");

		}

		public System.Data.DataTable GetTaskInfoList()
		{
			return null;
		}

		#endregion
	}
}
