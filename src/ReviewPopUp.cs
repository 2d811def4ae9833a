/*
 * Asks the player to leave a review. The review button sets IsReview, starts the Close animation
 * and opens the shared URL, while cancel only closes. The animation's end event ends the layer and
 * destroys the object.
 */
using UnityEngine;

public class ReviewPopUp : BCLayer
{
    public static readonly int revGold = 100;
    public UILabel goldLabel;

    public void reviewBtnClick()
    {
        DataTable.Instance.IsReview = true;
        EndLayer();
        Application.OpenURL(GoldEventPopUp.Shared_URL);
    }

    public void cancelBtnClick()
    {
        EndLayer();
    }

    private void close()
    {
        base.EndLayer();
        Destroy(gameObject);
    }

    private void Start()
    {
        goldLabel.text = "+" + revGold;
    }

    public override void StartLayer()
    {
        base.StartLayer();

        gameObject.SetActive(true);
    }
    public override void EndLayer()
    {
        GetComponent<Animator>().Play("Close");
        AudioController.Play("e_button");
    }

    public void OnCloseAniEnd()
    {
        close();
    }
}
