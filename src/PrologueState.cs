/*
 * Steps one prologue animation forward by touch. checkPoints holds normalized times on layer 0:
 * Awake loads them from XML when xmlFile is set, and checkTime appends the current time. Each
 * accepted touch jumps the animation just past the next checkpoint, and touches are ignored for
 * half a second after each accepted touch. StateEnd jumps to the end of the animation and runs
 * OnEndState once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PrologueState : MonoBehaviour {

    public Animator anim;
    public EventDelegate.Callback OnEndState;
    /// <summary>
    /// Number of accepted touches so far; checkPoints[Step - 1] is the target of the Step-th touch.
    /// </summary>
    public int Step;
    private bool touchLock = false;
	public CameraShake camera;

    public TextFx.TextFxNGUI[] targetObjects;

    private string xmlPath = "PrologueScene/xml/";

    public string xmlFile = string.Empty;

    public class Point
    {
        public float point;
    }
    public List<float> checkPoints = new List<float>();
    public string stateName = string.Empty;
    #region Test
    public void OnTouch()
    {
        if (!touchLock)
        {
			if (nextStep() == true)
			{
				// With checkPoints {0.2, 0.5}, the first touch plays from 0.202 and the second
				// from 0.502; a third touch gets false and does not jump.
				anim.Play(stateName, 0, checkPoints[Step - 1]+0.002f);
			}
            // The lock starts even when no jump happened.
            StartCoroutine(touchDelay(0.5f));
        }
    }

    IEnumerator touchDelay(float time)
    {
        touchLock = true;
        yield return new WaitForSeconds(time);
        touchLock = false;
    }
    #endregion

    public bool nextStep()
    {
        // Step keeps growing past the count, so every later touch returns false.
        Step++;
        if (Step <= checkPoints.Count)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void StateEnd()
    {
        anim.Play(stateName, 0, 1.0f);
        if (OnEndState != null)
        {
            OnEndState();
			// Cleared after the call, so a repeated StateEnd does not run the end action twice.
			OnEndState = null;
        }
    }

    public void checkTime()
    {
        checkPoints.Add(anim.GetCurrentAnimatorStateInfo(0).normalizedTime);
    }

	public void ShakeCamera()
	{
		camera.shake = 0.3f;
		camera.enabled = true;
	}


    void Awake()
    {

        // When xmlFile is empty, checkPoints keeps its inspector values and checkTime additions.
        if (xmlFile != string.Empty)
        {
            AssetBundle bundle = BundleManager.BundleLogic.getAssetBundle(BundleManager.BundleName.prologue);
            Object textAsset = bundle.LoadAsset<Object>(xmlFile + ".xml");
            List<Point> points = XmlParser.Read<Point>(((TextAsset)textAsset).text, false, false, true);
            // XML values replace any inspector checkpoints, one per Point, in file order.
            checkPoints.Clear();
            for (int i = 0; i < points.Count; ++i)
                checkPoints.Add(points[i].point);
        }
    }

    public void PlayAudio(string ID)
    {
        AudioController.Play(ID);
    }

    public void PlayAudioMusic(string ID)
    {
        AudioController.PlayMusic(ID);
    }

    public void StopMusic()
    {
        AudioController.StopMusic();
    }

    public void refreshTextFX()
    {
    }

    IEnumerator refreshRoutine()
    {
        // Raises each label's font size by one for a frame, then restores it, one label per frame.
        for (int i = 0; i < targetObjects.Length; i++)
        {
            targetObjects[i].fontSize += 1;
            yield return new WaitForEndOfFrame();
            targetObjects[i].fontSize -= 1;
        }
        yield break;
    }
}
