/*
 * Checks how the master popup manager adds popups to the current scene as layers. An OK popup
 * counts as one layer until its close animation ends. A look-share popup is created hidden without
 * a layer. A kept dialog reused with new text does not run its old callback.
 */
using UnityEngine;
using Xunit;
using static Game.Tests.TestWorld;

namespace Game.Tests
{
    public class PopUpTests
    {
        [Fact]
        public void OpenShowsItsPopupAsALayerUntilItsCloseAnimationEnds()
        {
            Fresh();
            Boot();
            Do("click IntroManager.EnterGame");
            Do("wait 1");
            MasterPopUpManager mpm = Singleton<MasterPopUpManager>.Instance;
            BCScene main = Object.FindObjectOfType<MainManager>();
            mpm.OkPopUpOpen("Hello", null);
            // Opening adds one layer to Main, and the clone is placed under Main in the scene
            // tree.
            Assert.Equal(1, main.GetLayerCount());
            Assert.Contains("Main/OkPopUpManager(Clone)/messageLabel: Hello", Do("show"));
            Do("click OkPopUpManager.OnClick");
            // The half-second wait lets the close animation finish; only then is the layer gone
            // and the object destroyed.
            Do("wait 0.5");
            Assert.Equal(0, main.GetLayerCount());
            Assert.Null(Object.FindObjectOfType<OkPopUpManager>());

            mpm.LookChangeSharePopUpOpen("201001");
            Assert.IsType<LookChangeSharePopUp>(mpm.nowpop);
            // The share popup becomes nowpop but stays inactive and adds no layer.
            Assert.False(mpm.nowpop.gameObject.activeSelf);
            Assert.Equal(0, main.GetLayerCount());
        }

        [Fact]
        public void KeptDialogShownAgainRunsNoEarlierCallback()
        {
            Fresh();
            Boot();
            Do("click IntroManager.EnterGame");
            Do("wait 1");
            int oks = 0;
            // The last argument true keeps the popup object after it closes, so it can be reused
            // below.
            Singleton<MasterPopUpManager>.Instance.OkCancelPopOpen("Sure?", "", "", "", () => oks++, null, false, true);
            OkCancelPopUp pop = (OkCancelPopUp)Singleton<MasterPopUpManager>.Instance.nowpop;
            Do("tap okBtn");
            Do("wait 0.5");
            Assert.Equal(1, oks);
            Assert.False(pop.gameObject.activeSelf);
            // Reusing it with null callbacks and adding it as a layer again must not run the first
            // OK callback, so oks stays 1.
            pop.setChoicePopUP("Again?", "", "", "", null, null);
            Object.FindObjectOfType<MainManager>().AddLayer(pop);
            Do("tap okBtn");
            Do("wait 0.5");
            Assert.Equal(1, oks);
            Assert.False(pop.gameObject.activeSelf);
        }
    }
}
