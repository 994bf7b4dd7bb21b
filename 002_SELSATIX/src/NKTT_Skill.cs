/*
 * Test hook: DoTest asks the owning NKManager to begin m_SkillName.
 */
using UnityEngine;
using SELSATIX.U3D.Frame;

public class NKTT_Skill:NFTest<NKManager>
{
    public string m_SkillName;
    protected override void DoTest()
    {
       Owner.UseSkill(m_SkillName);
    }
}
