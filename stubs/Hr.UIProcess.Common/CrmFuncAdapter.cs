// 替身(stand-in)：平台的UI公用类 Hr.UIProcess.Common：记录锁(签出/签入)、登录超时注销、加密。
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using NG.UP.Kernel.Security;

namespace Hr.UIProcess.Common
{
	/// <summary>
	/// 记录锁：每个表和编码由当前用户持有
	/// </summary>
	public class CrmFuncAdapter
	{
		private static Hashtable locks = new Hashtable();

		/// <summary>
		/// 签出：记录空闲或已由本人持有时为true
		/// </summary>
		public static bool CheckOut(string table, string code)
		{
			lock (locks)
			{
				string key = table + "|" + code;
				if (locks[key] != null && (string)locks[key] != LoginSession.UserId) return false;
				locks[key] = LoginSession.UserId;
				return true;
			}
		}

		/// <summary>
		/// 签入：释放本人的锁
		/// </summary>
		public static void CheckIn(string table, string code)
		{
			lock (locks)
			{
				string key = table + "|" + code;
				if ((string)locks[key] == LoginSession.UserId) locks.Remove(key);
			}
		}
	}

	/// <summary>
	/// 登录超时处理
	/// </summary>
	public class SessionOverTimeUIP
	{
		/// <summary>
		/// 结束登录会话
		/// </summary>
		public static void Logout()
		{
			LoginSession.Logout();
		}
	}

	/// <summary>
	/// 公用方法
	/// </summary>
	public class CommonUIP
	{
		/// <summary>
		/// 以key加密文本(AES)，返回Base64
		/// </summary>
		public static string Encode(string text, string key)
		{
			using (Aes aes = Aes.Create())
			{
				aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
				return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), new byte[16]));
			}
		}
	}
}
