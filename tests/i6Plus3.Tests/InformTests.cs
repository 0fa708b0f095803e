/*
 * Drives the inform type and inform UI-process classes against a real SQLite file and asserts
 * codes, counts and navigation state. Each test starts from an empty database and user u1, then
 * builds data through UIP methods or raw DbHelper inserts. Codes are predictable because each
 * table starts at 001 in a fresh file. Login switches the static session between users to test
 * per-user reads and record locks.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using Hr.DataEntity.Common;
using Hr.UIProcess.Common;
using Hr.UIProcess.UIP;
using i6.BusinessFacade.Inform;
using i6.PBS.Interfaces;
using NG.UP.Kernel.Security;
using WM.UIProcess.Inform;
using Xunit;

namespace i6Plus3.Tests
{
	// 会话和设置是静态的：所有测试在一个类里，不并行
	public class InformTests
	{
		private class View : IView
		{
			public Hashtable State { get; } = new Hashtable();
		}

		private InformUIP uip = new InformUIP();

		/// <summary>
		/// xUnit builds a new instance for every test, so each test gets its own GUID-named file.
		/// </summary>
		public InformTests()
		{
			DbHelper.ConnectionString = "Data Source=" + Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
			Login("u1");
		}

		private static void Login(string user)
		{
			LoginSession.Login(user, DateTime.Now.AddHours(1));
		}

		/// <summary>
		/// Arguments are read as name, value pairs; an odd count throws IndexOutOfRangeException at
		/// pairs[i + 1].
		/// </summary>
		private static EntityBase Entity(params string[] pairs)
		{
			EntityBase entity = new EntityBase();
			for (int i = 0; i < pairs.Length; i += 2)
			{
				entity[pairs[i]] = pairs[i + 1];
			}
			return entity;
		}

		/// <summary>
		/// The empty second argument means no attachments are adopted.
		/// </summary>
		private string AddInform(string title, string ctype)
		{
			return uip.Insert(Entity("ctitle", title, "ctype", ctype), "");
		}

		[Fact]
		public void TypeMaintenance()
		{
			InformTypeUIP types = new InformTypeUIP();
			// The first two types get 001 and 002; the second names the first as its parent.
			Assert.Equal("001", types.Insert(Entity("cno", "T1", "cname", "通知")));
			Assert.Equal("002", types.Insert(Entity("cno", "T2", "cname", "制度", "cparent", "001")));
			IEntityBase type = types.GetInforByCno("T2");
			type["cname"] = "规章";
			Assert.Equal(1, types.Update(type));
			Assert.Equal("规章", types.GetInfor("002")["cname"]);
			Assert.Equal(1, types.GetDataTable("cparent='001'").Rows.Count);
			Assert.Equal(1, types.Delete("T1"));
			Assert.Null(types.GetInfor("001"));
			// With 001 deleted, the maximum is still 002, so the next code is 003 and freed codes
			// are not reused.
			Assert.Equal("003", types.Insert(Entity("cno", "T3")));
		}

		[Fact]
		public void TypeListsAndHelpFilterByProduct()
		{
			new InformTypeUIP().Insert(Entity("cno", "A", "cname", "i6类型"));
			new InformTypeUIP().Insert(Entity("cno", "B", "cname", "HR类型", "cproduct", "hr"));
			// Type B is stored with "hr", yet the test expects a UIP built with "HR" to list it,
			// and the default UIP to list A, which has no product.
			InformTypeUIP hr = new InformTypeUIP("HR");
			Assert.Equal("B", ((IEntityBase)Assert.Single(hr.GetList("")))["cno"]);
			Assert.Single(new InformTypeUIP().GetList("cname like 'i6%'"));
			Assert.Empty(new InformTypeUIP().GetList("cname like 'HR%'"));
			DataTable help = hr.GetDataTable(hr.GetCommHelpFilterSql());
			Assert.Equal("B", Assert.Single(help.Select())["cno"]);
			Assert.Equal("A", hr.GetDataTable(hr.GetCommHelpFilterSql("i6")).Rows[0]["cno"]);
		}

		[Fact]
		public void InformMaintenanceWithAttachment()
		{
			DbHelper.Execute("insert into wm_attachment (cowner, cname) values ('tmp1', 'a.doc')");
			// The attachment saved under the temporary owner tmp1 is expected to belong to the new
			// code afterwards.
			string code = uip.Insert(Entity("cno", "N1", "ctitle", "放假", "ctype", "001"), "tmp1");
			Assert.Equal(1, DbHelper.Count("select count(*) from wm_attachment where cowner=@p0", code));
			IEntityBase inform = uip.GetInfor(code);
			// The test expects a new inform to start unsent ("0") under product "i6".
			Assert.Equal(("0", "i6"), (inform["csend"], inform["cproduct"]));
			inform["ctitle"] = "春节放假";
			Assert.Equal(1, uip.Update(inform));
			Assert.Equal("春节放假", ((IEntityBase)Assert.Single(uip.GetList("")))["ctitle"]);
			Assert.Empty(new InformUIP("hr").GetList(""));
			Assert.Equal(1, uip.Delete(code));
			Assert.Null(uip.GetInfor(code));
		}

		[Fact]
		public void PublishWithdrawAndApproveUic()
		{
			new InformTypeUIP().Insert(Entity("cno", "T1", "cname", "通知"));
			string a = AddInform("甲", "001"), b = AddInform("乙", "001");
			// Neither inform is public before one is sent.
			Assert.Empty(uip.GetPublicList());
			Assert.Equal(1, uip.ApproveSend(a));
			// Sending through ApproveUic with "1" is expected to publish b as well, so both appear
			// in the print list with type 001's name.
			Assert.Equal(1, uip.ApproveUic(b, "1"));
			ArrayList print = uip.GetBulletinPrintList("");
			Assert.Equal(2, print.Count);
			Assert.Equal("通知", ((IEntityBase)print[0])["cname"]);
			Assert.Equal(1, uip.CancelApproveSend(a));
			// After a is withdrawn, only b stays public; the filter matches every title.
			Assert.Equal(b, ((IEntityBase)Assert.Single(uip.GetPublicList("ctitle like '%'")))["ccode"]);
		}

		[Fact]
		public void PagingBringsPageIntoRange()
		{
			// This gives five sent informs and one draft, six rows in all.
			for (int i = 0; i < 5; i++)
			{
				uip.ApproveSend(AddInform("公告" + i, "001"));
			}
			AddInform("草稿", "001");
			int pageIndex = 9, pageCount = 0, rowCount = 0;
			ArrayList page = uip.GetQueryPageList(ref pageIndex, 2, ref pageCount, "", ref rowCount);
			// The query list counts all six rows, so index 9 is clamped to page 2 of 3, which
			// holds 2 rows.
			Assert.Equal((2, 3, 6, 2), (pageIndex, pageCount, rowCount, page.Count));
			pageIndex = 9;
			page = uip.GetBulletinPageList(ref pageIndex, 2, ref pageCount, "", ref rowCount);
			// The bulletin list counts only the five sent informs, so its last page holds just the
			// fifth one.
			Assert.Equal((2, 3, 5), (pageIndex, pageCount, rowCount));
			Assert.Equal("公告4", ((IEntityBase)Assert.Single(page))["ctitle"]);
		}

		[Fact]
		public void ReadRecordsAndTaskCount()
		{
			string a = AddInform("甲", "001"), b = AddInform("乙", "001"), c = AddInform("丙", "002");
			uip.ApproveSend(a);
			uip.ApproveSend(b);
			uip.ApproveSend(c);
			IMyTask task = uip;
			// All three informs are sent, yet only two are expected as tasks for u1; c is the one
			// with type 002.
			Assert.Equal(2, task.GetTaskCount());
			uip.InsertReadRecord(a);
			// Reading a twice still lowers the task count by only one.
			uip.InsertReadRecord(a);
			Assert.Equal(1, task.GetTaskCount());
			Login("u2");
			uip.InsertReadRecord(a);
			// A read by u2 makes two readers of a.
			Assert.Equal(2, uip.GetInformUserCount(a, "1"));
			int pageIndex = 0, pageCount = 0, rowCount = 0;
			// The extra condition narrows the reader list to u2.
			ArrayList users = uip.GetInformUserList(a, ref pageIndex, 10, ref pageCount, "cuser='u2'", ref rowCount);
			Assert.Equal("u2", ((IEntityBase)Assert.Single(users))["cuser"]);
		}

		[Fact]
		public void Replies()
		{
			string a = AddInform("甲", "001");
			// Reply codes start at 001 for their own table, apart from the inform codes.
			Assert.Equal("001", uip.AddInformReply(Entity("cinform", a, "ccontent", "收到")));
			Assert.Equal("002", uip.AddInformReply(Entity("cinform", a, "ccontent", "好")));
			IEntityBase reply = uip.GetInformReplyInfo("001");
			// The reply is expected to record the logged-in user u1.
			Assert.Equal("u1", reply["cuser"]);
			reply["ccontent"] = "已收到";
			Assert.Equal(1, uip.UpdateInformReply(reply));
			Assert.Equal(1, uip.DeleteInformReply(uip.GetInformReplyInfo("002")));
			Assert.Equal(1, uip.GetInformReplyCount(a));
			int pageIndex = 0, pageCount = 0, rowCount = 0;
			ArrayList replies = uip.GetInformReplyArrayList(a, ref pageIndex, 10, ref pageCount, "", ref rowCount);
			Assert.Equal("已收到", ((IEntityBase)Assert.Single(replies))["ccontent"]);
		}

		[Fact]
		public void DispatchArchivePublishedAsInform()
		{
			// The archive and its two attachments are inserted directly, since the test reads them
			// through the UIP.
			DbHelper.Execute("insert into hr_dispatch_archives (ccode, cno, ctitle, cpublish) values ('D001', 'D1', '发文', '0')");
			DbHelper.Execute("insert into wm_attachment (cowner, cname) values ('D001', 'a.pdf'), ('D001', 'b.pdf')");
			IEntityBase archive = uip.GetDispatchArchivesInforByCno("D1");
			string code = uip.Insert(Entity("ctitle", (string)archive["ctitle"], "ctype", "001"), "");
			// Copying is expected to give the new inform both attachments owned by D001, which the
			// last assertion counts.
			Assert.True(uip.CopyDispatchArchivesAttackment((string)archive["ccode"], code));
			Assert.Equal(1, uip.Publish("D001"));
			Assert.Equal("1", uip.GetDispatchArchivesInfor("D001")["cpublish"]);
			Assert.Equal(2, DbHelper.Count("select count(*) from wm_attachment where cowner=@p0", code));
		}

		[Fact]
		public void InfoDt()
		{
			DbHelper.Execute("insert into ia_info (cno, ctitle) values ('I1', '信息'), ('I2', '其他')");
			Assert.Equal("信息", Assert.Single(uip.GetInfoDt("I1").Select())["ctitle"]);
		}

		[Fact]
		public void NavigationWithLocks()
		{
			View view = new View();
			Login("u2");
			// u2 now holds the lock on inform 001.
			Assert.True(uip.CheckOut("001"));
			Login("u1");
			Assert.False(uip.EditNav(view, "001"));
			// The type page is expected to lock the same code independently of the inform page.
			Assert.True(new InformTypeUIP().EditNav(view, "001"));
			// CheckIn releases only the caller's own lock, so u1 leaves u2's lock in place.
			uip.BackNav(view, "001");
			Assert.False(uip.EditNav(view, "001"));
			Login("u2");
			// u2's BackNav frees the lock and is expected to point the view at the list page.
			uip.BackNav(view, "001");
			Assert.Equal("WM.Presentation.Inform.InformListPage", view.State["Page"]);
			Login("u1");
			Assert.True(uip.EditNav(view, "001"));
			Assert.Equal((NavType.Edit, "001", "WM.Presentation.Inform.InformDetailPage"), (view.State["FuncMode"], view.State["Code"], view.State["Page"]));
			uip.PreviewNav(view, "001");
			// The preview is expected to pass the code encoded with that key and to open in quote
			// mode.
			Assert.Equal(CommonUIP.Encode("001", "ENCODE_KEY_PLACEHOLDER"), view.State["ccode"]);
			Assert.NotEqual("001", view.State["ccode"]);
			Assert.Equal(OpenModelMode.quote, view.State["OpenModelMode"]);
		}

		[Fact]
		public void SessionRunOutEndsSession()
		{
			// An expiry in the past makes the next session check fail.
			LoginSession.Expires = DateTime.Now.AddMinutes(-1);
			// The test expects the UIP to return null on the failed check and to clear the
			// session, after which Insert returns "".
			Assert.Null(uip.GetList(""));
			Assert.Null(LoginSession.UserId);
			Assert.Equal("", uip.Insert(Entity("ctitle", "x"), ""));
		}
	}
}
