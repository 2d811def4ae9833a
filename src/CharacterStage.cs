using UnityEngine;
using System.Collections;

/// <summary>
/// The story's character stage: one character at a time, loaded from the character bundle by
/// DataTable.chPrefabName and placed at a position slot.
/// </summary>
public class CharacterStage : MonoBehaviour
{
    private const float AniTime = 0.3f;

    /// <summary>
    /// x of each Ch_Position slot: 0 centre, 1 left, 2 right.
    /// </summary>
    private readonly float[] slotX = { 0f, -200f, 200f };

    private GameObject current;
    private int currentIdx = 0;
    private bool isAppear = false;
    private bool isMoving = false;
    private Vector3 moveTarget;

    /// <summary>
    /// Hiding the stage stops its animations, so they are finished at once.
    /// </summary>
    void OnDisable()
    {
        if (current != null)
        {
            setAlpha(current.GetComponentsInChildren<UI2DSprite>(true), 1f);
            if (isMoving)
            {
                current.transform.localPosition = moveTarget;
            }
        }
        isMoving = false;
    }

    /// <summary>
    /// chIdx is the story's Ch_Id (1-based). The same character stays on stage; another one
    /// replaces it.
    /// </summary>
    public void loadCharacter(int chIdx, int pos)
    {
        if (current == null || currentIdx != chIdx)
        {
            clear();

            AssetBundle bundle = BundleManager.BundleLogic.getAssetBundle(BundleManager.BundleName.character);
            GameObject original = bundle.LoadAsset<GameObject>(DataTable.chPrefabName[chIdx - 1] + ".prefab");
            if (original == null)
            {
                Debug.LogError("CharacterStage loadCharacter no prefab chIdx : " + chIdx);
                return;
            }

            Transform chtr = Instantiate(original.transform);
            chtr.parent = transform;
            chtr.localScale = new Vector3(1f, 1f, 1f);
            chtr.localPosition = slot(pos);
            chtr.gameObject.SetActive(true);

            current = chtr.gameObject;
            currentIdx = chIdx;
        }
        else if (!isMoving)
        {
            current.transform.localPosition = slot(pos);
        }

        // An appear direction comes before the line's character is loaded, so it fades in here.
        if (isAppear)
        {
            isAppear = false;
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(fadeIn(current));
            }
        }
    }

    public void setCharacterFace(int face)
    {
        if (current == null)
        {
            return;
        }

        Character character = current.GetComponent<Character>();
        if (character != null && character.face != null)
        {
            character.face.sprite2D = Resources.Load<Sprite>("Character/Face/" + DataTable.chPrefabName[currentIdx - 1] + "_face_" + face);
        }
    }

    public void deleteAllCharacter()
    {
        clear();
        isAppear = false;
    }

    /// <summary>
    /// The next loaded character fades in at pos.
    /// </summary>
    public void CharacterAppearAni(int pos)
    {
        isAppear = true;
        if (current != null && !isMoving)
        {
            current.transform.localPosition = slot(pos);
        }
    }

    public void CharacterMoveAni(int pos)
    {
        if (current == null)
        {
            return;
        }

        // A hidden stage cannot run coroutines, so the character is placed at once.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(moveTo(current.transform, slot(pos)));
        }
        else
        {
            current.transform.localPosition = slot(pos);
        }
    }

    /// <summary>
    /// 1 puts a bandage on the character, anything else a scar.
    /// </summary>
    public void ScarOnCharacter(int type)
    {
        if (current == null)
        {
            return;
        }

        GameObject scar = new GameObject(type == 1 ? "band" : "scar");
        scar.transform.parent = current.transform;
        scar.transform.localScale = new Vector3(1f, 1f, 1f);
        scar.transform.localPosition = new Vector3(0f, 0f, 0f);
        scar.AddComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Character/Scar/" + scar.name);
    }

    private void clear()
    {
        StopAllCoroutines();
        isMoving = false;
        NGUITools.DestroyChildren(transform);
        current = null;
        currentIdx = 0;
    }

    private Vector3 slot(int pos)
    {
        float x = (pos >= 0 && pos < slotX.Length) ? slotX[pos] : slotX[0];
        return new Vector3(x, 0f, 0f);
    }

    IEnumerator fadeIn(GameObject target)
    {
        UI2DSprite[] sprites = target.GetComponentsInChildren<UI2DSprite>(true);
        float time = 0f;
        while (time < AniTime)
        {
            setAlpha(sprites, time / AniTime);
            yield return null;
            time += Time.deltaTime;
        }
        setAlpha(sprites, 1f);
    }

    IEnumerator moveTo(Transform target, Vector3 to)
    {
        isMoving = true;
        moveTarget = to;
        Vector3 from = target.localPosition;
        float time = 0f;
        while (time < AniTime)
        {
            float t = time / AniTime;
            target.localPosition = new Vector3(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t, from.z);
            yield return null;
            time += Time.deltaTime;
        }
        target.localPosition = to;
        isMoving = false;
    }

    private void setAlpha(UI2DSprite[] sprites, float alpha)
    {
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].alpha = alpha;
        }
    }
}
