//战斗结果的消息结构。
public class BattleResultMsg
{
    /// <summary>
    /// The monster name is what identifies the monster setup.
    /// </summary>
    public string mMonsterConfig; //战斗的怪物配置，用怪物的名字作为标记。
    public NUnit[] unitList;     //编队

}
