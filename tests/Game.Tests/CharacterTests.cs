/*
 * Checks that the heroine in the room shows what ShopManager equips for character slot 0. A saved
 * game whose top slot holds an ID missing from the item data is played into the room. Equipping
 * item 201003 must then switch her hair sprite to w_201003, and unequipping must put back the very
 * sprite object she had before.
 */
using UnityEngine;
using Xunit;
using static Game.Tests.TestWorld;

namespace Game.Tests
{
    public class CharacterTests
    {
        [Fact]
        public void CharacterWearsWhatShopManagerEquips()
        {
            Fresh();
            Boot();
            Singleton<DataTable>.Instance.IsNewGame = false;
            // A saved ID that the item data no longer has is drawn as the default part.
            Singleton<DataTable>.Instance.CharEquipData[0, ShopManager.ITEMTYPE.top] = "999999";
            Do("click IntroManager.EnterGame");
            Do("wait 1");
            Do("click MainManager.StartBtnClicked");
            Do("wait 1");
            ShopManager shop = Singleton<ShopManager>.Instance;
            HeroineCharacter her = Object.FindObjectOfType<HeroineCharacter>();
            Assert.Contains(her, shop.mainCharacters[0]);
            Assert.Null(her.top.sprite2D);
            Sprite before = her.hair.sprite2D;
            shop.EquipItem(0, "201003", null);
            Assert.Equal("w_201003", her.hair.sprite2D.name);
            shop.UnEquipItem(0, "201003", null);
            Assert.Same(before, her.hair.sprite2D);
        }
    }
}
