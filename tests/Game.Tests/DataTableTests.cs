/*
 * Checks that DataTable progress survives a restart and that XmlParser fills record fields. The
 * first test sets gold, names, episode, room state, like points, equipment and a restore choice on
 * a fresh game, calls TestWorld.Restart and reads each back from the new instance. The second
 * parses an inline table into PrologueState.Point records and loads the album table by its
 * resource path.
 */
using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
    public class DataTableTests
    {
        [Fact]
        public void ProgressSurvivesARestart()
        {
            TestWorld.Fresh();
            DataTable data = DataTable.Instance;
            Assert.True(data.IsNewGame);
            Assert.Equal(1, data.Episode);
            data.Gold = 350;
            data.LastName = "Kim";
            data.UserName = "Minsu";
            data.Episode = 7;
            data.RoomState = MyRoomManager.RoomState.Competition;
            // Points add up, 40 + 70 giving 110 for index 2, and after the restart index 2 is
            // expected among the completed indexes.
            data.LikePoint.addPoint(2, 40);
            data.LikePoint.addPoint(2, 70);
            data.CharEquipData[0, ShopManager.ITEMTYPE.top] = "101004";
            data.RestoreList.add(new DialogueManager.RestoreChoice { StoryXml = "episode_3", ChoiceNum = 2, DialogueIdx = 5, Bgm = "bgm_story", BgImg = "bg_1" });

            TestWorld.Restart();
            data = DataTable.Instance;
            Assert.Equal(350, data.Gold);
            // The expected fullName puts LastName first, then a space, then UserName.
            Assert.Equal("Kim Minsu", data.fullName);
            Assert.Equal(7, data.Episode);
            Assert.Equal(MyRoomManager.RoomState.Competition, data.RoomState);
            Assert.Equal(110, data.LikePoint[2]);
            Assert.Equal(new[] { 2 }, data.LikePoint.getCompltIdxs());
            Assert.True(data.CharEquipData.containsItem(0, "101004"));
            // A slot that was never set reads "0".
            Assert.Equal("0", data.CharEquipData[0, ShopManager.ITEMTYPE.hair]);
            DialogueManager.RestoreChoice restore = data.RestoreList.getRestoreChoice("episode_3");
            Assert.Equal(2, restore.ChoiceNum);
            Assert.Equal(5, restore.DialogueIdx);
            Assert.Equal("bg_1", restore.BgImg);
        }

        [Fact]
        public void XmlParserFillsTheFieldsOfEachRecord()
        {
            // The first argument is XML text here; each row's point element fills the point field
            // of one record.
            List<PrologueState.Point> points = XmlParser.Read<PrologueState.Point>(
                "<table><row><point>0.25</point></row><row><point>0.5</point></row></table>", false, false, true);
            Assert.Equal(new[] { 0.25f, 0.5f }, points.ConvertAll(p => p.point));
            List<RecordManager.AlbumInfo> album = XmlParser.Read<RecordManager.AlbumInfo>("global/data/ENG/RecordScene/AlbumInfo");
            Assert.Equal(5, album.Count);
            Assert.False(string.IsNullOrEmpty(album[0].name));
        }
    }
}
