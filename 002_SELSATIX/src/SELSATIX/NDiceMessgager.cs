namespace SELSATIX
{
    public enum NTRowType
	{
		rtColumn,   //标识行
		rtData,     //数据
	};
	/// <summary>
	/// 二维骰子模式：the roll_2d a model.
	/// </summary>
	public enum NLDiceModel
	{
		pmTopestInSet,	    //set限定次数内，前topFew名的unit才可行
		pmByOwn,		        //表示有规律的值获得：每一个对象选择是或否返回此时剩余的set。比如：对象1选否则只返回set-1等等
		pmFree,                 //剩下所有对象仅参与次回合绘画一次然后退出返回剩余set数。
	};
}
