using System.Linq;
using AlsaVik;
using UnityEngine;
using Xunit;

// Job 17: the dice board — the tile odds read at login, the board saved by dice_root.SaveDiceNet (a die spent) and loaded
// back for the lobby, the board kept through a lap's end, dice added and gold from a tile — through the game's own NetworkConnector.
public class DiceJobTests : System.IDisposable
{
    // The board lives in the game's statics: leave it empty for the tests that follow.
    public void Dispose()
    {
        ClearBoard();
    }

    // The game's statics as before any board was played.
    static void ClearBoard()
    {
        dice_root.plate_idx_temp.Clear();
        dice_root.plate_count = 0;
        nui_dice.cur_arrow_idx = 0;
        nui_dice.s_BoardSize = 0;
        nui_dice.s_zone = 1;
        nui_dice.s_checkpoint = 0;
        nui_dice.buffList = 0;
        nui_dice.cur_score = 0;
        nui_dice.best_score = 0;
        nui_dice.point_dice = 0;
        nui_dice.StartTime = System.DateTime.MinValue;
    }

    [Fact]
    public void Job17_BoardIsSavedWithADieSpentLoadedBackAndKeptAfterALap()
    {
        using (TestGame game = new TestGame())
        {
            game.Login();
            // The tile odds come with the login.
            Assert.Equal(game.Account.DiceProbMin[2], NetworkConnector.diceProb.min.Battle);
            Assert.Equal(game.Account.DiceProbItem[5], NetworkConnector.diceProb.itemProb.Gold);
            Assert.Equal(game.Account.DiceProbChange[16], NetworkConnector.diceProb.changeProb1.ShopBlack);

            // A board of four tiles, the marker on the third, a round under way: dice_root saves it and spends a die.
            dice_root.plate_idx_temp.Clear();
            dice_root.plate_idx_temp.AddRange(new[] { 16, 1, 5, 11 });
            dice_root.plate_count = 4;
            nui_dice.cur_arrow_idx = 2;
            nui_dice.s_zone = 2;
            nui_dice.s_checkpoint = 1;
            nui_dice.buffList = 3;
            nui_dice.cur_score = 700;
            nui_dice.point_dice = 12;
            game.Send(() => Assert.True(dice_root.SaveDiceNet(true, true, false)));
            Assert.Equal(1, NetworkConnector.ResultCode);
            Assert.Equal(9, NetworkConnector.Dice.Value);
            Assert.Equal(9, game.Account.Dice);
            Assert.Equal("16;1;5;11", game.Account.Plate.PlateArr);
            Assert.Equal(2, game.Account.Plate.CurPos);
            Assert.Equal(700, game.Account.Plate.BestScore);

            // A lap's end saves the board and finishes the lap in the same frame, as nui_dice does; the lobby loads the
            // board back.
            game.Send(() => { dice_root.SaveDiceNet(false, false, false); NetworkConnector.SendFinishDicePlate(); });
            Assert.Contains("FinishDicePlate", game.Server.Log);
            ClearBoard();
            game.Send(() => NetworkConnector.SendLoadDice("Lobby"));
           
            Assert.Equal(4, nui_dice.s_BoardSize);
            Assert.Equal(2, nui_dice.s_zone);
            Assert.Equal(1, nui_dice.s_checkpoint);
            Assert.Equal(3, nui_dice.buffList);
            Assert.Equal(700, nui_dice.cur_score);
            Assert.Equal(700, nui_dice.best_score);
            Assert.Equal(12, nui_dice.point_dice);
            Assert.True(nui_dice.StartTime > System.DateTime.MinValue);

            // A dice item adds dice; a gold tile pays gold into the player box.
            game.Send(() => NetworkConnector.SendSaveDiceCnt(2, "x"));
            Assert.Equal(11, NetworkConnector.Dice.Value);
            cPlayerBox player = LobbyParts.PlayerBox();
            game.Send(() => NetworkConnector.SendCTChangeGoods(2, 300, "x"));
            Assert.Equal(5300, player.gold);
            Assert.Equal(5300, game.Account.Gold);
        }
    }
}
