// Replacement for the outside high score component, which shared high score tables between consoles
// over the network and can't be had here. It keeps the table of best scores on this machine, best
// first, for as long as the game runs. Only the members that Game1 calls.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Balloon_Boy
{
    public class Highscore
    {
        public string Gamer;
        public long Score;
    }

    public class HighscoreComponent : GameComponent
    {
        public static HighscoreComponent Global { get; private set; }

        List<Highscore> table = new List<Highscore>();

        //the second argument is not used here
        public HighscoreComponent(Game game, object unused, string gameName)
            : base(game)
        {
            Global = this;
        }

        public void SetNewScore(PlayerIndex player, long score, string extra)
        {
            int at = table.FindIndex(entry => entry.Score < score);
            table.Insert(at < 0 ? table.Count : at, new Highscore { Gamer = player.ToString(), Score = score });
        }

        public int GetHighscores(Highscore[] scores)
        {
            int count = Math.Min(scores.Length, table.Count);
            table.CopyTo(0, scores, 0, count);
            return count;
        }
    }
}
