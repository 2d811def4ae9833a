/*
 * Shows an integer as a row of digit sprites: it clears the grid's children, clones the template
 * sprite once per character of the number's text, names each clone's sprite namePattern plus that
 * character, then has the grid lay them out.
 */
using UnityEngine;

/// <summary>
/// 이미지 넘버
/// </summary>
public class ImageNumber : MonoBehaviour
{
    public UIGrid grid;
    public UISprite number;

    public string namePattern = string.Empty;

    public void setNumber(int num)
    {
        // 자식 초두에 기존 자식 삭제
        NGUITools.DestroyChildren(grid.transform);

        string numstr = num.ToString();
        for(int i = 0; i < numstr.Length; ++i)
        {
            UISprite digit = GameObject.Instantiate(number);
            digit.transform.parent = grid.transform;
            digit.transform.localScale = new Vector3(1f, 1f, 1f);
            digit.transform.localPosition = new Vector3(0f, 0f, 0f);

            // With namePattern "num_" and 42 the sprites are "num_4" then "num_2"; a negative
            // number also yields a "num_-" sprite for the minus sign.
            digit.spriteName = namePattern + numstr[i].ToString();
            digit.name = string.Format("number_{0:D5}", i);

            digit.gameObject.SetActive(true);
        }
        grid.Reposition();
    }
}
