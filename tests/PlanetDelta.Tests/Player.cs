using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace PlanetDelta.Tests
{
    /// <summary>
    /// Plays a level as a player would: looks at the board and the ball in the launcher, holds A
    /// until the power bar aims at the column that makes the largest group, and lets go.
    /// </summary>
    static class Player
    {
        public static cBallsManager Balls(GameRun g)
        {
            return GameRun.Field<cBallsManager>(g.GamePlay, "BManager");
        }

        public static cLauncher Launcher(GameRun g)
        {
            return GameRun.Field<cLauncher>(g.GamePlay, "Launcher");
        }

        /// <summary>
        /// The cell a shot of this power lands in, as the ball's own flight picks it.
        /// </summary>
        static int LandingRow(cBall[][] m, int power)
        {
            int x = power / 2, row = -1;
            for (int y = 14; y >= 0 && m[x][y] == null; y--)
            {
                if (y % 2 == power % 2)
                    row = y;
                else if (y % 2 == 1 ? x == 0 || m[x - 1][y] == null : x == 5 || m[x + 1][y] == null)
                    row = y;
            }
            return row;
        }

        static IEnumerable<int[]> Neighbours(int x, int y)
        {
            int shift = y % 2 == 1 ? 0 : -1; // odd rows sit half a ball to the right
            int[][] cells = { new[] { x - 1, y }, new[] { x + 1, y }, new[] { x + shift, y - 1 }, new[] { x + shift + 1, y - 1 }, new[] { x + shift, y + 1 }, new[] { x + shift + 1, y + 1 } };
            foreach (int[] c in cells)
                if (c[0] >= 0 && c[0] < 6 && c[1] >= 0 && c[1] < 15)
                    yield return c;
        }

        /// <summary>
        /// How many balls of the colour a ball landing at (x, y) would join, itself included.
        /// </summary>
        static int Group(cBall[][] m, int x, int y, int colour)
        {
            HashSet<int> seen = new HashSet<int> { x * 15 + y };
            Stack<int[]> todo = new Stack<int[]>();
            todo.Push(new[] { x, y });
            while (todo.Count > 0)
            {
                int[] c = todo.Pop();
                foreach (int[] n in Neighbours(c[0], c[1]))
                    if (m[n[0]][n[1]] != null && m[n[0]][n[1]].GetBaseColor(false) == colour && seen.Add(n[0] * 15 + n[1]))
                        todo.Push(n);
            }
            return seen.Count;
        }

        /// <summary>
        /// The power that makes the largest group for the colour (or the smallest, to clear
        /// nothing), and that group's size.
        /// </summary>
        public static int[] BestShot(cBall[][] m, int colour, bool largest = true)
        {
            int[] best = { 0, largest ? 0 : 99 };
            for (int power = 0; power < 12; power++)
            {
                int row = LandingRow(m, power);
                if (row < 0)
                    continue;
                int size = Group(m, power / 2, row, colour);
                if (largest ? size > best[1] : size < best[1])
                    best = new[] { power, size };
            }
            return best;
        }

        /// <summary>
        /// Puts a test level on the board, as the game loads a level.
        /// </summary>
        public static void Load(GameRun g, string level)
        {
            Balls(g).Init(GameRun.Field<cFoso>(g.GamePlay, "Foso"), GameRun.Field<cAlien>(g.GamePlay, "mAlien"));
            Balls(g).loadLevel("Levels/" + level, g.GamePlay.Scene, -1, true);
        }

        /// <summary>
        /// Fires one ball where it clears nothing.
        /// </summary>
        public static IEnumerable<object> Miss(GameRun g)
        {
            cBallsManager balls = Balls(g);
            foreach (object o in g.Until(() => Ready(g) || Over(g), 400, "a ready launcher")) yield return o;
            if (Over(g))
                yield break;
            int[] shot = BestShot(GameRun.Field<cBall[][]>(balls, "matrix"), balls.initBall1.GetBaseColor(false), false);
            foreach (object o in Fire(g, shot[0])) yield return o;
        }

        /// <summary>
        /// Fires where nothing clears until the pit overflows and the alien dies.
        /// </summary>
        public static IEnumerable<object> Overflow(GameRun g)
        {
            for (int shot = 0; Balls(g).GetState() != cBallsManager.STATE_GAME_OVER; shot++)
            {
                Assert.True(shot < 40, "the pit did not overflow in 40 shots");
                foreach (object o in Miss(g)) yield return o;
            }
        }

        /// <summary>
        /// The balls are still, the next ball is dealt and the power bar is empty: A starts a shot.
        /// </summary>
        public static bool Ready(GameRun g)
        {
            return Balls(g).GetState() == cBallsManager.STATE_IDLE && !GameRun.Field<bool>(Balls(g), "NeedBall")
                && GameRun.Field<float>(Launcher(g), "Power") <= 0;
        }

        /// <summary>
        /// The level is cleared or lost.
        /// </summary>
        public static bool Over(GameRun g)
        {
            return Balls(g).GetState() == cBallsManager.STATE_LEVEL_COMPLETED || Balls(g).GetState() == cBallsManager.STATE_GAME_OVER;
        }

        /// <summary>
        /// Waits until the launcher is ready, then fires one ball with the given power.
        /// </summary>
        public static IEnumerable<object> Fire(GameRun g, int power)
        {
            foreach (object o in g.Until(() => Ready(g), 400, "a ready launcher")) yield return o;
            g.Hold(Buttons.A, true);
            // The bar fills once the alien has taken the press; the shot takes the power the bar
            // shows when the launcher reads the release.
            foreach (object o in g.Until(() => GameRun.Field<int>(Launcher(g), "mState") == cLauncher.LAUNCHER_STATE_PULSE || Over(g), 200, "the alien at the button")) yield return o;
            if (Over(g))
            {
                g.Hold(Buttons.A, false);
                yield break;
            }
            foreach (object o in g.Until(() => GameRun.Field<float>(Launcher(g), "Power") >= power, 200, "the power")) yield return o;
            g.Hold(Buttons.A, false);
            // The balls take the shot a frame after the launcher reads the release.
            foreach (object o in g.Until(() => GameRun.Field<int>(Launcher(g), "mState") > cLauncher.LAUNCHER_STATE_RELEASE, 100, "the shot")) yield return o;
        }

        /// <summary>
        /// Fires at the best column for the ball in the launcher, swapping with B first when the
        /// next ball makes a larger group.
        /// </summary>
        public static IEnumerable<object> Shoot(GameRun g)
        {
            cBallsManager balls = Balls(g);
            foreach (object o in g.Until(() => Ready(g) || Over(g), 400, "a ready launcher")) yield return o;
            if (Over(g))
                yield break;
            cBall[][] m = GameRun.Field<cBall[][]>(balls, "matrix");
            int[] now = BestShot(m, balls.initBall1.GetBaseColor(false));
            int[] next = BestShot(m, balls.initBall2.GetBaseColor(false));
            if (next[1] > now[1] && next[1] >= 3)
            {
                foreach (object o in g.Press(Buttons.B)) yield return o;
                now = next;
            }
            foreach (object o in Fire(g, now[0])) yield return o;
        }

        /// <summary>
        /// Shoots until the level is cleared (the summary window is up).
        /// </summary>
        public static IEnumerable<object> ClearLevel(GameRun g)
        {
            cBallsManager balls = Balls(g);
            for (int shot = 0; balls.GetState() != cBallsManager.STATE_LEVEL_COMPLETED; shot++)
            {
                Assert.True(shot < 30, "the level was not cleared in 30 shots");
                Assert.NotEqual(cBallsManager.STATE_GAME_OVER, balls.GetState());
                foreach (object o in Shoot(g)) yield return o;
            }
        }

        /// <summary>
        /// Closes the help window if it is up, clears the level and closes the summary with A.
        /// </summary>
        public static IEnumerable<object> ClearAndClose(GameRun g)
        {
            if (GameRun.Field<cHelpGamePlay>(g.GamePlay, "HelpGamePlay").GetDisplayLevel())
                foreach (object o in g.Press(Buttons.A)) yield return o;
            foreach (object o in ClearLevel(g)) yield return o;
            foreach (object o in g.Until(() => GameRun.Field<cSummaryMark>(g.GamePlay, "SummaryMark").GetDisplayWindow(), 200, "the summary")) yield return o;
            foreach (object o in g.Press(Buttons.A)) yield return o;
        }
    }
}
