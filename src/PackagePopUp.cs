/*
 * Offers a package for purchase, with a checkbox that records the package ID in a saved list.
 * Clicking buy starts an in-app purchase with the Android SKU and closes through the Close
 * animation, whose end event destroys the object.
 */
using UnityEngine;

public class PackagePopUp : BCLayer
{
    public UIToggle checkBox;
    public string packageID = string.Empty;
    public string IAP_sku_Android = "package_9999";
    public string IAP_sku_iOS = "ilzzin_package_9999";

    /// <summary>
    /// Set to false while StartLayer syncs the checkbox, so setCheckbox ignores any change that
    /// this sync triggers and doesn't write it back to the list.
    /// </summary>
    private bool isUseMethod = true;

    public void setCheckbox(bool value)
    {
        if(isUseMethod)
        {
            if(value == true)
            {
                DataTable.Instance.IsPackageCheck.addItem(packageID);
            }
            else
            {
                DataTable.Instance.IsPackageCheck.RemoveItem(packageID);
            }
        }
    }

    public void buyBtnClick()
    {
        Day7InappManager.Instance.InappPurchase(IAP_sku_Android);
        EndLayer();
    }

    public override void StartLayer()
    {
        base.StartLayer();

        isUseMethod = false;
        checkBox.value = DataTable.Instance.IsPackageCheck.ContainsItem(packageID);
        isUseMethod = true;

        gameObject.SetActive(true);
    }

    private void Close()
    {
        base.EndLayer();
        Debug.Log("[lego] destroy package");
        Destroy(gameObject);
    }

    public override void EndLayer()
    {
        GetComponent<Animator>().Play("Close");
        AudioController.Play("e_button");
    }
    public void OnCloseAniEnd()
    {
        Close();
    }
}
