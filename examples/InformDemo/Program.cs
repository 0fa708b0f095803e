/*
 * Runs the inform module once as a page would and prints each result. It resets the demo database
 * file, logs in, and creates one inform type and two informs. It then sends one inform, lists and
 * pages them, records a read and a reply, counts, and navigates. The connection string and the
 * login session are static and are set before any data call, because DbHelper checks the session
 * before it opens each connection.
 */
using System;
using System.Collections;
using System.IO;
using Hr.DataEntity.Common;
using Hr.UIProcess.UIP;
using i6.BusinessFacade.Inform;
using i6.PBS.Interfaces;
using NG.UP.Kernel.Security;
using WM.UIProcess.Inform;

namespace InformDemo
{
	/// <summary>
	/// 调用方的页面
	/// </summary>
	class Page : IView
	{
		/// <summary>
		/// Holds what the navigation calls write, such as the target page, for the demo to print.
		/// </summary>
		public Hashtable State { get; } = new Hashtable();
	}

	/// <summary>
	/// 示例：像页面一样走一遍通知公告模块
	/// </summary>
	class Program
	{
		static void Main()
		{
			// File.Delete does nothing when the file is missing, so every run starts on an empty
			// database and generated codes begin at 001.
			File.Delete("InformDemo.db");
			DbHelper.ConnectionString = "Data Source=InformDemo.db";
			// This must come before the first data call; a missing or expired session makes
			// DbHelper throw.
			LoginSession.Login("demo", DateTime.Now.AddMinutes(20));
			InformTypeUIP typeUIP = new InformTypeUIP();
			InformUIP uip = new InformUIP();

			EntityBase type = new EntityBase();
			type["cno"] = "T01";
			type["cname"] = "通知";
			// On the fresh file the generated code is "001", and it becomes the ctype of both
			// informs.
			string ctype = typeUIP.Insert(type);
			Console.WriteLine("InformTypeUIP.Insert: " + ctype);

			// 附件模块在公告有编码前以virId保存上传的附件
			DbHelper.Execute("insert into wm_attachment (cowner, cname) values ('upload-1', '放假安排.doc')");
			string first = uip.Insert(Inform("春节放假", ctype), "upload-1");
			// The count is taken by the new inform's code, so it shows whether the 'upload-1'
			// attachment row now belongs to the inform.
			Console.WriteLine("InformUIP.Insert (attachment under upload-1): " + first + ", attachments now under it: " + DbHelper.Count("select count(*) from wm_attachment where cowner=@p0", first));
			Console.WriteLine("InformUIP.Insert: " + uip.Insert(Inform("年会安排", ctype), ""));
			Console.WriteLine("ApproveSend(" + first + "): " + uip.ApproveSend(first));
			foreach (IEntityBase inform in uip.GetBulletinPrintList(""))
			{
				Console.WriteLine("GetBulletinPrintList: " + inform["ccode"] + " " + inform["ctitle"] + " [" + inform["cname"] + "]");
			}
			int pageIndex = 0, pageCount = 0, rowCount = 0;
			// With page size 1 the first page holds one inform; pageIndex is passed by ref and may
			// come back clamped, so the printed page number adds 1 to the returned value.
			ArrayList page = uip.GetQueryPageList(ref pageIndex, 1, ref pageCount, "", ref rowCount);
			Console.WriteLine("GetQueryPageList: page " + (pageIndex + 1) + " of " + pageCount + ", " + rowCount + " rows, this page: " + ((IEntityBase)page[0])["ctitle"]);

			// Records the read for the logged-in user "demo", which the reader count on the
			// following lines reflects.
			uip.InsertReadRecord(first);
			EntityBase reply = new EntityBase();
			reply["cinform"] = first;
			reply["ccontent"] = "收到";
			Console.WriteLine("AddInformReply: " + uip.AddInformReply(reply));
			Console.WriteLine("GetInformUserCount (readers): " + uip.GetInformUserCount(first, "1"));
			Console.WriteLine("GetInformReplyCount: " + uip.GetInformReplyCount(first));
			// The task count is reached through the IMyTask interface that InformUIP implements.
			Console.WriteLine("IMyTask.GetTaskCount: " + ((IMyTask)uip).GetTaskCount());

			Page view = new Page();
			// EditNav reports whether the record could be opened for editing and writes the target
			// page into view.State.
			Console.WriteLine("EditNav(" + first + "): " + uip.EditNav(view, first) + " -> " + view.State["Page"]);
			uip.BackNav(view, first);
			Console.WriteLine("BackNav(" + first + "): -> " + view.State["Page"]);
		}

		/// <summary>
		/// Only the title and type are set; the code is assigned by the insert.
		/// </summary>
		static EntityBase Inform(string title, string ctype)
		{
			EntityBase inform = new EntityBase();
			inform["ctitle"] = title;
			inform["ctype"] = ctype;
			return inform;
		}
	}
}
