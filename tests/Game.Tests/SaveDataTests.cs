/*
 * Checks that save-backed lists, bool matrices and arrays written through Prefs survive a restart
 * or come back empty. Each container is loaded under its key before writing. After
 * TestWorld.Restart, new instances with the same key and size read back what was stored.
 */
using SaveDataType;
using Xunit;

namespace Game.Tests
{
    public class SaveDataTests
    {
        [Fact]
        public void ListsAndMatricesComeBackAfterARestart()
        {
            TestWorld.Fresh();
            stringSingleList bought = new stringSingleList("ItemBuyList");
            bought.load();
            bought.addItem("101002");
            bought.addItem("402001");
            boolMatrix album = new boolMatrix("AlbumUnLock", 5, 3);
            album.load();
            album[2, 1] = true;
            album[4, 0] = true;
            album[3, 2] = true;
            // Setting a cell true and then false must store false, not just the first write.
            album[3, 2] = false;

            TestWorld.Restart();
            stringSingleList boughtAgain = new stringSingleList("ItemBuyList");
            boughtAgain.load();
            boolMatrix albumAgain = new boolMatrix("AlbumUnLock", 5, 3);
            albumAgain.load();

            Assert.True(boughtAgain.ContainsItem("101002"));
            Assert.True(boughtAgain.ContainsItem("402001"));
            Assert.False(boughtAgain.ContainsItem("101003"));
            Assert.True(albumAgain[2, 1]);
            Assert.True(albumAgain[4, 0]);
            // A cell that was never set reads false.
            Assert.False(albumAgain[2, 0]);
            Assert.False(albumAgain[3, 2]);
        }

        [Fact]
        public void EmptyArraysComeBackEmpty()
        {
            TestWorld.Fresh();
            TestWorld.Boot();
            // Zero-length arrays must load back as empty arrays; Assert.Empty fails if nothing
            // comes back.
            Prefs.Save<int[]>("counts", new int[0]);
            Prefs.Save<bool[]>("flags", new bool[0]);
            Assert.Empty(Prefs.Load<int[]>("counts"));
            Assert.Empty(Prefs.Load<bool[]>("flags"));
        }
    }
}
