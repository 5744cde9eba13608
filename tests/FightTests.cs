// One test a job, on the fight scene as the example builds it, each line of Hold being one frame's held input.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class FightTests
{
    // The blank frame lets go of what the previous test held.
    public FightTests()
    {
        Fight.Load();
        Hold("");
    }

    /// <summary>
    /// Each Play is one 0.02 s frame, so frames = 13 holds the names for 0.26 s.
    /// </summary>
    static void Hold(string names, int frames = 1)
    {
        for (int i = 0; i < frames; i++) Fight.Play(names);
    }
    // P2 steps right and back, and so turns to face P1.
    static void TurnP2(string held = "")
    {
        // The extra names stay held through both frames, so P2 can keep blocking while it turns.
        Hold(held + " P2Horizontal"); Hold(held + " -P2Horizontal");
    }
    static GameObject P(int n) => GameObject.Find("P" + n);
    static int Health(int n) => P(n).GetComponent<Damage>().getHealth();
    static Animator Anim(int n) => P(n).GetComponent<Animator>();
    static float X(int n) => P(n).transform.position.x;

    [Fact]
    public void WalkingMovesOnlyItsOwnFighter()
    {
        // P1's axes carry no prefix, so only P1 walks and P2 stays at its start x of 0.32.
        Hold("-Horizontal", 2);
        Assert.True(Anim(1).GetBool("Walk"));
        Hold("", 2);
        Assert.False(Anim(1).GetBool("Walk"));
        Assert.Equal(-0.76, X(1), 2);
        Assert.Equal(0.32, X(2), 2);
    }

    [Fact]
    public void FacingMirrorsScaleAndAttackPoints()
    {
        TurnP2();
        Assert.False(P(2).GetComponent<Player>().getfacingright());
        // Facing left is a localScale.x of -1, which Transform.position applies to children,
        // putting attack point 1 at 0.5 left of P2.
        Assert.Equal(-1, P(2).transform.localScale.x);
        Assert.Equal(X(2) - 0.5, P(2).GetComponent<PlayerCombat>().attack1poin.position.x, 2);
    }

    [Fact]
    public void JumpRisesLandsOnGroundAndDropsAPressInTheAir()
    {
        // P1 starts at rest at y 1, on the ground's top at 0; one frame of Vertical lifts it past
        // 1.5 by the next frame.
        Hold("Vertical"); Hold("");
        Assert.True(Anim(1).GetBool("Jump"));
        Assert.True(P(1).transform.position.y > 1.5);
        // The second press comes while P1 is in the air, and 30 frames (0.6 s) later P1 rests at y
        // 1 again.
        Hold("Vertical"); Hold("", 30);
        Assert.False(Anim(1).GetBool("Jump"));
        Assert.Equal(1, P(1).transform.position.y, 2);
    }

    [Fact]
    public void Attack1Deals30Or5WhenBlockedFacingAndFreesAfter03s()
    {
        Hold("P1Attack1");
        Assert.Contains("Attack 1", Anim(1).triggers);
        Assert.Equal((1000, 970), (Health(1), Health(2)));
        // The press 14 frames (0.28 s) after the first still falls inside the 0.3 s, so health
        // stays 970. P2 faces away, so the press two frames later takes the full 30.
        Hold("P2Block", 13); Hold("P2Block P1Attack1"); Hold("P2Block");
        Assert.Equal(970, Health(2));
        Hold("P2Block P1Attack1"); // blocked facing away
        Assert.Equal(940, Health(2));
        // Turned toward P1, the block cuts attack 1 from 30 to 5: 940 becomes 935.
        TurnP2("P2Block"); Hold("P2Block", 13); Hold("P2Block P1Attack1");
        Assert.Equal(935, Health(2));
    }

    [Fact]
    public void Attack2Deals50NoneWhenBlockedFacingAndFreesAfter05s()
    {
        Hold("P1Attack2");
        // The press 16 frames (0.32 s) after the first is dropped, so only the first 50 counts;
        // the press 26 frames (0.52 s) after lands.
        Hold("", 15); Hold("P1Attack2");
        Assert.Equal(950, Health(2));
        Hold("", 9); Hold("P1Attack2");
        Assert.Equal(900, Health(2));
        TurnP2("P2Block"); Hold("P2Block", 23); Hold("P2Block P1Attack2");
        Assert.Equal(900, Health(2));
    }

    [Fact]
    public void Attack3Deals10ThroughABlock()
    {
        TurnP2("P2Block"); Hold("P2Block P1Attack3");
        Assert.Equal(990, Health(2));
    }

    [Fact]
    public void BlockingHoldsDefAndLocksActionsUntil05sAfterRelease()
    {
        Hold("P1Block"); Hold("P1Block P1Attack1 P2Attack1");
        Assert.True(Anim(1).GetBool("Def"));
        Assert.Equal(995, Health(1)); // attack 1 blocked facing the hitter
        // After the release, a press 20 frames (0.40 s) later is dropped, while one 26 frames
        // (0.52 s) later lands for 30.
        Hold("", 20); Hold("P1Attack1");
        Assert.False(Anim(1).GetBool("Def"));
        Assert.Equal(1000, Health(2));
        Hold("", 5); Hold("P1Attack1");
        Assert.Equal(970, Health(2));
        // Block is tapped for one frame, released for 15, then held for 20, and the attack pressed
        // while it is still held is dropped.
        Hold("P1Block"); Hold("", 15); Hold("P1Block", 20); Hold("P1Block P1Attack1");
        Assert.Equal(970, Health(2)); // a tap of block in attack 1's recovery frees no later block
    }

    [Fact]
    public void HitLowersHealthAndBarTogetherAndPlaysHurt()
    {
        Hold("P2Attack3");
        Assert.Equal((990, 990f), (Health(1), P(1).GetComponent<Damage>().healthbar.slider.value));
        Assert.Contains("Hurt", Anim(1).triggers);
    }

    [Fact]
    public void DeathClearsDefAndStopsMovingAttackingAndHits()
    {
        Hold("P1Attack1"); Hold("P2Block", 15);
        // One attack 1 and twenty attack 2s, 26 frames apart, hit a P2 that blocks facing away:
        // 1000 - 30 - 20 × 50 = -30, while the slider clamps at 0.
        for (int i = 0; i < 19; i++)
        {
            Hold("P2Block P1Attack2"); Hold("P2Block", 25);
        }
        Hold("P2Block P1Attack2");
        Assert.Equal((-30, 0f), (Health(2), P(2).GetComponent<Damage>().healthbar.slider.value));
        Assert.Contains("Died", Anim(2).triggers);
        Assert.False(Anim(2).GetBool("Def"));
        var x = X(2);
        Hold("P2Horizontal P2Attack1", 2);
        Assert.Equal((x, 1000), (X(2), Health(1)));
        // Twenty-six frames later P1 is free to attack again, yet its attack 2 leaves the dead P2
        // at -30.
        Hold("", 25); Hold("P1Attack2");
        Assert.Equal(-30, Health(2));
    }

    [Fact]
    public void RestartBuildsTheSceneAnew()
    {
        Hold("-Horizontal P2Attack1", 3); Hold("restart");
        Assert.Single(GameObject.all, o => o.name == "P1");
        Assert.Equal((1000, -0.32f, true), (Health(1), X(1), P(1).GetComponent<Player>().getfacingright()));
    }

    [Fact]
    public void SelectedFighterDrawsItsAttackRanges()
    {
        var output = new StringWriter();
        Console.SetOut(output);
        Hold("select:P2");
        // P2 at (0.32, 1) faces right, so its points (0.5, 0.3), (0.5, 0) and (0.1, -0.5) sit
        // unmirrored at these centres.
        Assert.Equal("wire sphere at (0.82, 1.30) radius 1.2\nwire sphere at (0.82, 1.00) radius 1.2\nwire sphere at (0.42, 0.50) radius 0.5\n", output.ToString());
    }

    [Fact]
    public void AttacksAFewStepsApartReachNobody()
    {
        // P1 walks left for ten frames, then one frame of Horizontal turns it back toward P2
        // before both use attack 2, whose reach no longer spans the gap.
        Hold("-Horizontal", 10); Hold("Horizontal"); Hold("P1Attack2 P2Attack2");
        Assert.Equal((1000, 1000), (Health(1), Health(2)));
    }
}
