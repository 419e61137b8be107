using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A spell: the gestures of one hand that cast it, in order, and the damage it deals.
/// </summary>
public class Spell
{
    public enum Command { UP, DOWN, LEFT, RIGHT, INVALID }

    public string SpellName;
    public List<Command> Commands;
    public int Damage;

    // The spell book: every spell of the game
    public static List<Spell> Book = new List<Spell>
    {
        new Spell { SpellName = "Fireball", Commands = new List<Command> { Command.UP, Command.UP, Command.RIGHT }, Damage = 5 },
        new Spell { SpellName = "Lightning", Commands = new List<Command> { Command.LEFT, Command.RIGHT, Command.LEFT }, Damage = 3 },
        new Spell { SpellName = "Missile", Commands = new List<Command> { Command.DOWN, Command.DOWN }, Damage = 1 },
    };

    // Are the newest count gestures the first count gestures of this spell
    public bool StartsWithNewest(List<Command> gestures, int count)
    {
        return count <= gestures.Count && gestures.Skip(gestures.Count - count).SequenceEqual(Commands.Take(count));
    }
}
