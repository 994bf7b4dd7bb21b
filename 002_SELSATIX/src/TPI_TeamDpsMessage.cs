/*
 * Each physics step reads the group DPS, shows it on the rolling number, and fills every bar with
 * DPS divided by Max, clamped to the range 0 to 1.
 */
using UnityEngine;
using SELSATIX.U3D.Frame;
using SELSATIX.U3D.Utilities;
using UnityEngine.UI;

public class TPI_TeamDpsMessage : MonoBehaviour{

	public TPI_StateBarWithLightSpot[] DpsShowerFornts;
    public TPI_RollingNuber NumLabel;
	float Ratio;
	public float Max = 99999;

    private bool isOpenCountNum = true;



    void FixedUpdate()
    {
        if (isOpenCountNum)
        {
            float TrueDPS =  TP_RaidBattle_DataCollector.GetGroupDPS();
            // For example, 50000 / 99999 is about 0.5. Values above Max keep the bars full, while
            // the number still shows the real DPS.
            Ratio = TrueDPS / Max;
            NumLabel.SetNumber(TrueDPS);

            if (Ratio >= 1)
            {
                Ratio = 1;
            }
            else if (Ratio <= 0f)
            {
                Ratio = 0f;
            }       

            if (DpsShowerFornts != null)
            {
                if (DpsShowerFornts.Length > 0)
                {
                    foreach (var item in DpsShowerFornts)
                    {
                        if (item != null)
                        {
                            item.SetValue(Ratio);
                        }
                    }
                }

            }

        }
    }

}
