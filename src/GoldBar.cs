/*
 * Shows the current gold balance on a label, formatted with thousand grouping, and keeps it
 * updated through GoldManager.goldUIset while enabled; the charge button opens the recharge popup.
 */
using UnityEngine;

public class GoldBar : MonoBehaviour {

    public UILabel GoldLabel;

    void OnEnable()
    {
        setGoldUI(Singleton<DataTable>.Instance.Gold);
        GoldManager.goldUIset += setGoldUI;
    }

    void OnDisable()
    {
        GoldManager.goldUIset -= setGoldUI;
    }

    public void setGoldUI(int gold)
    {
        GoldLabel.text = gold.ToString("N0");
    }

    public void chargeBtnClick()
    {
        Singleton<MasterPopUpManager>.Instance.ChargePopOpen();
        AudioController.Play("e_button");
    }
}
