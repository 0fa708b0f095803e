/*
 * Wraps SQLite access for the inform facades with positional @p0, @p1… parameters. Each public
 * call opens its own connection, checks the login session, runs the embedded schema script and
 * then one command before closing. Query returns a DataTable, and List, Info, Count and Page build
 * on it. Insert, Update and Where build SQL text from entity keys and caller filters, and Insert
 * derives the next three-digit ccode of a table from its current maximum.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using Hr.DataEntity.Common;
using Microsoft.Data.Sqlite;
using NG.UP.Kernel.Security;

namespace i6.BusinessFacade.Inform
{
	/// <summary>
	/// 数据访问：SQLite，参数依次为@p0,@p1...
	/// </summary>
	public class DbHelper
	{
		/// <summary>
		/// 数据库连接字符串
		/// </summary>
		public static string ConnectionString = "Data Source=i6Plus3.db";

		/// <summary>
		/// The script text is read once, when the class is first used, from the embedded resource
		/// "schema.sql".
		/// </summary>
		private static readonly string schema = new StreamReader(typeof(DbHelper).Assembly.GetManifestResourceStream("schema.sql")).ReadToEnd();

		private static SqliteConnection Open()
		{
			// The session check comes before the connection opens, so an expired session fails
			// every call with AuthenticationException.
			LoginSession.Check();
			SqliteConnection conn = new SqliteConnection(ConnectionString);
			conn.Open();
			// The script runs on every connection, so a brand-new file gets its tables; for that
			// reason it has to succeed against a database that already has them.
			Command(conn, schema).ExecuteNonQuery();
			return conn;
		}

		private static SqliteCommand Command(SqliteConnection conn, string sql, params object[] args)
		{
			SqliteCommand cmd = conn.CreateCommand();
			cmd.CommandText = sql;
			for (int i = 0; i < args.Length; i++)
			{
				// A null argument is passed as DBNull.Value so it binds as SQL NULL; the parameter
				// names line up with args by position.
				cmd.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
			}
			return cmd;
		}

		/// <summary>
		/// 查询，返回DataTable
		/// </summary>
		public static DataTable Query(string sql, params object[] args)
		{
			using (SqliteConnection conn = Open())
			{
				DataTable dt = new DataTable();
				// Load reads every row into the table before the using block closes the
				// connection.
				dt.Load(Command(conn, sql, args).ExecuteReader());
				return dt;
			}
		}

		/// <summary>
		/// 查询，返回实体集合
		/// </summary>
		public static ArrayList List(string sql, params object[] args)
		{
			DataTable dt = Query(sql, args);
			ArrayList list = new ArrayList();
			foreach (DataRow row in dt.Rows)
			{
				EntityBase entity = new EntityBase();
				foreach (DataColumn col in dt.Columns)
				{
					// Each row becomes a Hashtable keyed by column name; NULL columns hold
					// DBNull.Value, not null.
					entity[col.ColumnName] = row[col];
				}
				list.Add(entity);
			}
			return list;
		}

		/// <summary>
		/// 查询一条记录，没有时为null
		/// </summary>
		public static IEntityBase Info(string sql, params object[] args)
		{
			ArrayList list = List(sql, args);
			return list.Count > 0 ? (IEntityBase)list[0] : null;
		}

		/// <summary>
		/// 查询第一行第一列的数
		/// </summary>
		public static int Count(string sql, params object[] args)
		{
			// This is meant for scalar queries that always return a row; a NULL scalar makes
			// Convert.ToInt32 throw.
			return Convert.ToInt32(Query(sql, args).Rows[0][0]);
		}

		/// <summary>
		/// 执行语句，返回影响行数
		/// </summary>
		public static int Execute(string sql, params object[] args)
		{
			using (SqliteConnection conn = Open())
			{
				return Command(conn, sql, args).ExecuteNonQuery();
			}
		}

		/// <summary>
		/// 以表的下一个编码(三位)插入实体，返回编码
		/// </summary>
		public static string Insert(string table, IEntityBase entity)
		{
			// Any ccode the caller set is overwritten. The cast orders codes numerically and
			// ifnull turns an empty table into 0, which gives "001". With codes 002 and 005 the
			// result is 6, formatted "006"; above 999 the format simply grows to "1000".
			entity["ccode"] = Count("select ifnull(max(cast(ccode as integer)), 0) + 1 from " + table).ToString("000");
			ArrayList cols = new ArrayList(), names = new ArrayList(), values = new ArrayList();
			// Columns, placeholders and values are filled in the same pass, so they stay aligned
			// even though Hashtable order is not defined.
			foreach (DictionaryEntry col in entity)
			{
				cols.Add(col.Key);
				names.Add("@p" + values.Count);
				values.Add(col.Value);
			}
			Execute("insert into " + table + " (" + string.Join(",", cols.ToArray()) + ") values (" + string.Join(",", names.ToArray()) + ")", values.ToArray());
			return (string)entity["ccode"];
		}

		/// <summary>
		/// 按ccode更新实体的各列，返回影响行数
		/// </summary>
		public static int Update(string table, IEntityBase entity)
		{
			// Every key is set, ccode included. The key is then added once more as the last
			// parameter for the where clause: for {ccode, cname} the text is "ccode=@p0,cname=@p1
			// where ccode=@p2", or the two sets in the other order.
			ArrayList sets = new ArrayList(), values = new ArrayList();
			foreach (DictionaryEntry col in entity)
			{
				sets.Add(col.Key + "=@p" + values.Count);
				values.Add(col.Value);
			}
			values.Add(entity["ccode"]);
			return Execute("update " + table + " set " + string.Join(",", sets.ToArray()) + " where ccode=@p" + (values.Count - 1), values.ToArray());
		}

		/// <summary>
		/// 分页查询：pageIndex从0起并调整到范围内，返回该页记录
		/// </summary>
		public static ArrayList Page(string sql, ref int pageIndex, int pageSize, ref int pageCount, ref int rowCount, params object[] args)
		{
			// The same args bind to both the counting subquery and the page query.
			rowCount = Count("select count(*) from (" + sql + ")", args);
			// This is ceiling division, so pageSize must be positive. Six rows at size 2 give
			// (6+1)/2 = 3 pages.
			pageCount = (rowCount + pageSize - 1) / pageSize;
			// Clamped into [0, pageCount-1]: index 9 with 3 pages becomes 2. With no rows, min
			// gives -1 and max turns it back into 0.
			pageIndex = Math.Max(0, Math.Min(pageIndex, pageCount - 1));
			// Page 2 at size 2 reads from offset 4.
			return List(sql + " limit " + pageSize + " offset " + pageIndex * pageSize, args);
		}

		/// <summary>
		/// 条件：本身的条件 and 调用方的条件(为空时不加)
		/// </summary>
		public static string Where(string own, string extra)
		{
			// The caller's condition is bracketed so that an "or" inside it cannot widen the own
			// condition. For example, ("cproduct=@p0", "cname like 'i6%'") gives " where
			// cproduct=@p0 and (cname like 'i6%')"; a null, empty or blank extra leaves only the
			// own condition.
			return " where " + own + (string.IsNullOrWhiteSpace(extra) ? "" : " and (" + extra + ")");
		}
	}
}
