/*
 * Reads and maintains rows of wm_inform_type through DbHelper. Lists are filtered by product and
 * optionally by a caller condition, and help windows get a literal product filter.
 */
using System.Collections;
using System.Data;
using Hr.DataEntity.Common;

namespace i6.BusinessFacade.Inform
{
	/// <summary>
	/// 公告类型业务层，表wm_inform_type
	/// </summary>
	public class InformTypeFacadeProxy
	{
		/// <summary>
		/// 取得产品的公告类型列表
		/// </summary>
		public ArrayList GetListProduct(string sql, string product)
		{
			// The product binds as @p0, while the caller's sql is appended as a bracketed extra
			// condition after it.
			return DbHelper.List("select * from wm_inform_type" + DbHelper.Where("cproduct=@p0", sql) + " order by ccode", product);
		}

		/// <summary>
		/// 按编码取得记录
		/// </summary>
		public IEntityBase GetInfor(string ccode)
		{
			return DbHelper.Info("select * from wm_inform_type where ccode=@p0", ccode);
		}

		/// <summary>
		/// 按cno取得记录
		/// </summary>
		public IEntityBase GetInforByCno(string cno)
		{
			return DbHelper.Info("select * from wm_inform_type where cno=@p0", cno);
		}

		/// <summary>
		/// 取得查询记录
		/// </summary>
		public DataTable GetDataTable(string whereSql)
		{
			// "1=1" gives Where an own condition, so an empty whereSql still yields valid SQL that
			// returns every type.
			return DbHelper.Query("select * from wm_inform_type" + DbHelper.Where("1=1", whereSql) + " order by ccode");
		}

		/// <summary>
		/// 插入记录，返回新编码
		/// </summary>
		public string Insert(IEntityBase entity)
		{
			return DbHelper.Insert("wm_inform_type", entity);
		}

		/// <summary>
		/// 按ccode更新记录
		/// </summary>
		public int Update(IEntityBase entity)
		{
			return DbHelper.Update("wm_inform_type", entity);
		}

		/// <summary>
		/// 按cno删除记录
		/// </summary>
		public int Delete(string cno)
		{
			// The delete matches on cno rather than the code, so it removes every row carrying
			// that cno and returns how many there were.
			return DbHelper.Execute("delete from wm_inform_type where cno=@p0", cno);
		}

		/// <summary>
		/// 帮助窗口显示该产品公告类型的过滤条件
		/// </summary>
		public string GetCommHelpFilterSql(string product)
		{
			// Single quotes are doubled so the product becomes one SQL string literal: o'k gives
			// cproduct='o''k'. A null product throws NullReferenceException.
			return "cproduct='" + product.Replace("'", "''") + "'";
		}
	}
}
