// 替身(stand-in)：平台数据实体 Hr.DataEntity.Common，一条记录即列名到值的字典。
using System.Collections;

namespace Hr.DataEntity.Common
{
	/// <summary>
	/// 实体接口：列名到值
	/// </summary>
	public interface IEntityBase : IDictionary
	{
	}

	/// <summary>
	/// 通用实体，业务层查询结果的每条记录
	/// </summary>
	public class EntityBase : Hashtable, IEntityBase
	{
	}
}
