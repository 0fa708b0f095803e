using System;
using System.Collections;
using System.Data;
using Hr.DataEntity.Common;
using NG.UP.Kernel.Security;

namespace i6.BusinessFacade.Inform
{
	/// <summary>
	/// 通知公告业务层，表wm_inform_main、wm_inform_user、wm_inform_reply
	/// </summary>
	public class InformFacadeProxy
	{
		private const string main = "select * from wm_inform_main";
		private const string published = "cproduct=@p0 and csend='1'";
		private const string dateFormat = "yyyy-MM-dd HH:mm:ss";

		#region "公告"
		/// <summary>
		/// 产品的全部公告
		/// </summary>
		public ArrayList GetListProduct(string where, string product)
		{
			return DbHelper.List(main + DbHelper.Where("cproduct=@p0", where), product);
		}

		/// <summary>
		/// 产品的已发布公告
		/// </summary>
		public ArrayList GetPublicListProduct(string where, string product)
		{
			return DbHelper.List(main + DbHelper.Where(published, where), product);
		}

		/// <summary>
		/// 打印用的已发布公告，带类型名称cname
		/// </summary>
		public ArrayList GetBulletinPrintListProduct(string where, string product)
		{
			// Because the type name comes from a subquery, an inform whose type is missing is
			// still listed, with cname as DBNull.
			return DbHelper.List("select *, (select cname from wm_inform_type t where t.ccode=m.ctype) cname from wm_inform_main m" + DbHelper.Where(published, where), product);
		}

		/// <summary>
		/// 全部公告的一页
		/// </summary>
		public ArrayList GetQueryPageListProduct(ref int pageIndex, int pageSize, ref int pageCount, string sql, ref int rowCount, string product)
		{
			return DbHelper.Page(main + DbHelper.Where("cproduct=@p0", sql), ref pageIndex, pageSize, ref pageCount, ref rowCount, product);
		}

		/// <summary>
		/// 已发布公告的一页
		/// </summary>
		public ArrayList GetBulletinPageListProduct(ref int pageIndex, int pageSize, ref int pageCount, string sqlWhere, ref int rowCount, string product)
		{
			return DbHelper.Page(main + DbHelper.Where(published, sqlWhere), ref pageIndex, pageSize, ref pageCount, ref rowCount, product);
		}

		/// <summary>
		/// 按编码取得公告
		/// </summary>
		public IEntityBase GetInfor(string ccode)
		{
			return DbHelper.Info(main + " where ccode=@p0", ccode);
		}

		/// <summary>
		/// 插入公告，以virId上传的附件归到新编码
		/// </summary>
		public string Insert(IEntityBase entity, string virId)
		{
			// The code must exist before the attachments saved under virId can be moved to it.
			string ccode = DbHelper.Insert("wm_inform_main", entity);
			DbHelper.Execute("update wm_attachment set cowner=@p0 where cowner=@p1", ccode, virId);
			return ccode;
		}

		/// <summary>
		/// 更新公告
		/// </summary>
		public int Update(IEntityBase entity)
		{
			return DbHelper.Update("wm_inform_main", entity);
		}

		/// <summary>
		/// 删除公告
		/// </summary>
		public int Delete(string ccode)
		{
			return DbHelper.Execute("delete from wm_inform_main where ccode=@p0", ccode);
		}

		/// <summary>
		/// 发布
		/// </summary>
		public int ApproveSend(string ccode)
		{
			// ApproveSend and CancelApproveSend differ only in the value they write to csend.
			return ApproveUic(ccode, "1");
		}

		/// <summary>
		/// 取消发布
		/// </summary>
		public int CancelApproveSend(string ccode)
		{
			return ApproveUic(ccode, "0");
		}

		/// <summary>
		/// 签呈通过时设置发布状态
		/// </summary>
		public int ApproveUic(string ccode, string ctype)
		{
			// The ctype argument is written to csend, not to the ctype column.
			return DbHelper.Execute("update wm_inform_main set csend=@p1 where ccode=@p0", ccode, ctype);
		}

		/// <summary>
		/// 当前用户未读的已发布公告数
		/// </summary>
		public int GetNewCount(string ctype)
		{
			// This counts published informs of the given type that the current user has no
			// wm_inform_user row for.
			return DbHelper.Count("select count(*) from wm_inform_main m where ctype=@p0 and csend='1' and not exists (select 1 from wm_inform_user u where u.cinform=m.ccode and u.cuser=@p1)", ctype, LoginSession.UserId);
		}

		/// <summary>
		/// 信息表IA_INFO的一笔记录
		/// </summary>
		public DataTable GetInfoDt(string cno)
		{
			return DbHelper.Query("select * from ia_info where cno=@p0", cno);
		}

		/// <summary>
		/// 复制发文档案的附件到公告
		/// </summary>
		public bool CopyDispatchArchivesAttackment(string oldCode, string newCode)
		{
			// The args are in the order (oldCode, newCode), so @p0 is the source and @p1 the
			// target. The original rows stay with the archive.
			DbHelper.Execute("insert into wm_attachment (cowner, cname) select @p1, cname from wm_attachment where cowner=@p0", oldCode, newCode);
			// This returns true even when no attachment was copied.
			return true;
		}
		#endregion

		#region "阅读记录"
		/// <summary>
		/// 当前用户的阅读记录，每人一次
		/// </summary>
		public void InsertReadRecord(string code)
		{
			// The insert only happens when the pair has no row yet, so reading an inform again
			// adds nothing. cattribute '1' marks a read. Dates use a fixed format, so their text
			// sorts by time.
			DbHelper.Execute("insert into wm_inform_user (cinform, cuser, cattribute, ddate) select @p0, @p1, '1', @p2 where not exists (select 1 from wm_inform_user where cinform=@p0 and cuser=@p1)", code, LoginSession.UserId, DateTime.Now.ToString(dateFormat));
		}

		/// <summary>
		/// 公告的用户记录数
		/// </summary>
		public int GetInformUserCount(string ccode, string cattribute)
		{
			return DbHelper.Count("select count(*) from wm_inform_user where cinform=@p0 and cattribute=@p1", ccode, cattribute);
		}

		/// <summary>
		/// 公告的用户记录一页
		/// </summary>
		public ArrayList GetInformUserList(string ccode, ref int pageIndex, int pageSize, ref int pageCount, string whereSql, ref int rowCount)
		{
			return DbHelper.Page("select * from wm_inform_user" + DbHelper.Where("cinform=@p0", whereSql), ref pageIndex, pageSize, ref pageCount, ref rowCount, ccode);
		}
		#endregion

		#region "回复"
		/// <summary>
		/// 当前用户回复，返回新编码
		/// </summary>
		public string AddInformReply(IEntityBase entity)
		{
			// The user and date are always taken from the session and clock, replacing any values
			// the caller set.
			entity["cuser"] = LoginSession.UserId;
			entity["ddate"] = DateTime.Now.ToString(dateFormat);
			// Reply codes are numbered over the whole reply table, not per inform.
			return DbHelper.Insert("wm_inform_reply", entity);
		}

		/// <summary>
		/// 更新回复
		/// </summary>
		public int UpdateInformReply(IEntityBase entity)
		{
			return DbHelper.Update("wm_inform_reply", entity);
		}

		/// <summary>
		/// 删除回复
		/// </summary>
		public int DeleteInformReply(IEntityBase entity)
		{
			// Only the entity's ccode is used.
			return DbHelper.Execute("delete from wm_inform_reply where ccode=@p0", entity["ccode"]);
		}

		/// <summary>
		/// 按编码取得回复
		/// </summary>
		public IEntityBase GetInformReplyInfo(string ccode)
		{
			return DbHelper.Info("select * from wm_inform_reply where ccode=@p0", ccode);
		}

		/// <summary>
		/// 公告的回复一页
		/// </summary>
		public ArrayList GetInformReplyArrayList(string ccode, ref int pageIndex, int pageSize, ref int pageCount, string whereSql, ref int rowCount)
		{
			return DbHelper.Page("select * from wm_inform_reply" + DbHelper.Where("cinform=@p0", whereSql), ref pageIndex, pageSize, ref pageCount, ref rowCount, ccode);
		}

		/// <summary>
		/// 公告的回复数
		/// </summary>
		public int GetInformReplyCount(string ccode)
		{
			return DbHelper.Count("select count(*) from wm_inform_reply where cinform=@p0", ccode);
		}
		#endregion
	}
}
