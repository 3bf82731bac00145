/*
 * Checks the puzzle mini-game end to end. One frame after setup the game has cut the registered
 * picture into a 3 by 2 grid and shuffled it; the test then taps tiles through SelectItem and
 * reads the game's output vars. Each tile's row_col name gives its home position, and success is
 * expected only after the last swap.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Origin.Tests
{
    public class PuzzleTests : SceneTest
    {
        // Job 44
        [Fact]
        public void PuzzleCutsTheTextureShufflesSwapsTappedTilesAndReportsSuccess()
        {
            // A fixed seed makes the shuffle the same on each run.
            UnityEngine.Random.InitState(7);
            // The art is not here: a blank texture of its size stands in for it.
            Resources.Register("Sprites/MiniGame_Puzzle/Forest", new Texture2D(300, 282));
            Var("var_SpriteSetTextureName", orVar.Type.String, "Forest", new GameObject("(SysCall)PuzzleGame_Config"));
            GameObject item = new GameObject("Item");
            Add<SpriteRenderer>(Node("itemSprite", item));
            Resources.Register("Prefabs/PuzzleItem", item);
            GameObject game = Node("Puzzle");
            Add<SpriteRenderer>(Node("Sprite_Recover", Node("Grids", Node("UIPannel", game))));
            GameObject matrix = Node("Matrix", game), focus = Node("Focus", game);
            orVar oper = Var("oper", orVar.Type.String, ""), succ = Var("succ", orVar.Type.String, "false");
            var puzzle = Add<orPuzzleGame>(game, p => { p.m_Width = 3; p.m_Height = 2; p.m_ItemTemplate = item; p.m_MatrixRoot = matrix.transform; p.m_Focus = focus; p.m_Out_Oper = oper; p.m_Out_IsSucc = succ; });
            Host.Frame(1);

            Assert.Equal(6, matrix.transform.childCount);
            // 182 pixels of the height are not picture: each tile shows 100 x 50 of the 300 x 100 left.
            Assert.Equal(new Rect(200f, 0f, 100f, 50f).ToString(), matrix.transform.Find("1_2/itemSprite").GetComponent<SpriteRenderer>().sprite.rect.ToString());
            // Row 0 takes the upper half of the 100-pixel band, so 0_0 starts at y = 50, while 1_2
            // is at x = 2 × 100 = 200, y = 0.
            Assert.Equal(new Rect(0f, 50f, 100f, 50f).ToString(), matrix.transform.Find("0_0/itemSprite").GetComponent<SpriteRenderer>().sprite.rect.ToString());

            // Column × 1.5 across and row × -1.3 down; "1_2" gives (3, -1.3, 0).
            Vector3 Home(Transform t) { string[] rc = t.name.Split('_'); return new Vector3(1.5f * int.Parse(rc[1]), -1.3f * int.Parse(rc[0]), 0f); }
            Transform[] tiles = matrix.transform.Cast<Transform>().ToArray();
            Assert.Contains(tiles, t => t.localPosition != Home(t)); // shuffled

            puzzle.SelectItem(tiles[0].gameObject);
            Assert.Equal("select_one", oper.m_VarValue);
            Assert.True(focus.activeSelf);
            // Tapping the selected tile again cancels the selection and hides the focus.
            puzzle.SelectItem(tiles[0].gameObject);
            Assert.Equal("select_canceled", oper.m_VarValue);
            Assert.False(focus.activeSelf);

            // Tap each misplaced tile, then the tile that stands where it belongs.
            foreach (Transform t in tiles)
            {
                // Tiles visited earlier are already home, so the tile at t's home comes later in
                // the array and gets its own turn.
                if (t.localPosition == Home(t)) continue;
                Assert.Equal("false", succ.m_VarValue);
                Transform other = tiles.First(o => o.localPosition == Home(t));
                puzzle.SelectItem(t.gameObject);
                puzzle.SelectItem(other.gameObject);
                Assert.Equal("exchanged", oper.m_VarValue);
            }
            Assert.Equal("true", succ.m_VarValue);

            // A new sprite is expected to be accepted and shuffled again.
            Assert.True(puzzle.SetSpriteSet(Sprite.Create(new Texture2D(300, 282), new Rect(0f, 0f, 300f, 282f), new Vector2(0.5f, 0.5f))));
            Assert.Contains(tiles, t => t.localPosition != Home(t)); // a new picture is shuffled too
            Assert.Empty(Errors());
        }
    }
}
