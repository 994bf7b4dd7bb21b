/*
 * Carries a named request with its parameter and a Result slot that starts as null.
 */
namespace SELSATIX.U3D
{
	public class Requester_Old
	{
		public string Name; //请求名称

		public object Param; //参数

		public object Result; //返回结果

		public Requester_Old(string _name, object _param)
		{
			Name = _name;
			Param = _param;
			Result = null;
		}
	}
}
