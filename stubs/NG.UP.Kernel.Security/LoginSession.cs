// 替身(stand-in)：平台的登录服务 NG.UP.Kernel.Security：当前用户和会话到期时间。
using System;

namespace NG.UP.Kernel.Security
{
	/// <summary>
	/// 未登录或登录超时
	/// </summary>
	public class AuthenticationException : Exception
	{
		public AuthenticationException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// 登录会话
	/// </summary>
	public class LoginSession
	{
		/// <summary>
		/// 当前用户
		/// </summary>
		public static string UserId;

		/// <summary>
		/// 会话到期时间
		/// </summary>
		public static DateTime Expires;

		/// <summary>
		/// 登录
		/// </summary>
		public static void Login(string userId, DateTime expires)
		{
			UserId = userId;
			Expires = expires;
		}

		/// <summary>
		/// 检查会话，未登录或已超时抛出AuthenticationException
		/// </summary>
		public static void Check()
		{
			if (UserId == null || DateTime.Now > Expires) throw new AuthenticationException("登录已超时");
		}

		/// <summary>
		/// 结束会话
		/// </summary>
		public static void Logout()
		{
			UserId = null;
		}
	}
}
