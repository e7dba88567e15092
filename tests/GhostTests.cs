/*
 * Exercises the ghosts in the house scene entered from the menu, moving the player and items by
 * hand and running 0.1-second frames through Game. One test takes a ghost from talking to upset to
 * angry and back, one lays ghosts to rest and follows the music on the master's object, and one
 * checks wandering and standing still. Results are read straight off the ghost's components,
 * materials and sound clips. Master.Debug is static and shared across tests, so it is reset in a
 * finally block.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class GhostTests
{
    [Fact]
    public void AGhostTalksNearThePlayerAndWrongItemsUpsetThenAngerIt()
    {
        var player = Game.House().NonVRAvatar;
        var ghost = Game.Ghost(Game.Find<GhostManager>().ghost[0]);
        var wrong = Object.FindObjectsOfType<PickupObject>().First(p => p != Game.Wanted(ghost));
        var agent = ghost.GetComponent<NavMeshAgent>();

        // Two units away puts the player beside the ghost; ten frames give it one second to stop,
        // show its three words fully and turn to face the player.
        player.transform.position = ghost.transform.position + new Vector3(2, 0, 0);
        Game.Frames(10);
        Assert.True(agent.isStopped);
        Assert.All(Game.Words(ghost), text => Assert.Equal(1, text.alpha));
        Assert.True(Vector3.Angle(ghost.transform.forward, player.transform.position - ghost.transform.position) < 1);
        Assert.Equal(ghost.clipTalk, ghost.GetComponent<AudioSource>().clip);

        // Touch holds the item in the ghost for one frame and clears it in the next, so the anger
        // face already shows when it returns and is expected gone six frames, 0.6 seconds, later.
        Game.Touch(wrong, ghost);
        Assert.Same(ghost.angerEmote, Game.Look(ghost, "EmotionPlane").GetTexture("_BaseMap"));
        Game.Frames(6);
        Assert.Same(ghost.normalEmote, Game.Look(ghost, "EmotionPlane").GetTexture("_BaseMap"));
        Game.Touch(wrong, ghost);
        Game.Frames(6);
        // The third wrong item is expected to anger the ghost: anger speed on the agent, the anger
        // wait as its wander timer, and the scream clip.
        Game.Touch(wrong, ghost);
        Assert.Equal(ghost.angerSpeed, agent.speed);
        Assert.Equal(ghost.angerWaitTime, ghost.GetComponent<WanderingAI>().wanderTimer);
        Assert.Equal(ghost.clipScream, ghost.GetComponent<AudioSource>().clip);

        var blink = player.GetComponent<Blink>();
        // The player is first moved far off for a frame so the energy read is a baseline, then put
        // on the ghost for one frame, which is expected to cost exactly 2 energy.
        player.transform.position = new Vector3(0, 0, -40);
        Game.Frames(1);
        float energy = blink.energy;
        player.transform.position = ghost.transform.position;
        Game.Frames(1);
        Assert.Equal(energy - 2, blink.energy);
        // A hundred frames, ten seconds, are expected to wear the anger off.
        Game.Frames(100);
        Assert.Equal(ghost.normalSpeed, agent.speed);
        Assert.Same(ghost.normalEmote, Game.Look(ghost, "EmotionPlane").GetTexture("_BaseMap"));
    }

    [Fact]
    public void TheWantedItemLaysAGhostToRestAndTheMusicFollows()
    {
        var master = Game.House();
        var manager = Game.Find<GhostManager>();
        manager.Time.hourClock = 13;
        Game.Frames(1);
        // The holders are copied because laying a ghost to rest removes it from manager.ghost,
        // which would shift the indexes used below.
        var holders = manager.ghost.ToList();
        var ghost = Game.Ghost(holders[0]);

        Game.Touch(Game.Wanted(ghost), ghost);
        Assert.DoesNotContain(holders[0], manager.ghost);
        Assert.True(ghost.psRIP.isPlaying);
        Assert.Same(ghost.ripEmote, Game.Look(ghost, "EmotionPlane").GetTexture("_BaseMap"));
        Assert.Equal(ghost.clipRIP, ghost.GetComponent<AudioSource>().clip);
        Assert.Equal(AudioOptions.maxFXVolume, ghost.GetComponent<AudioSource>().volume);
        Game.Frames(40);
        Assert.False(holders[0].activeSelf);
        Assert.Equal(ghost.ripColour, Game.Look(ghost, "Body_Liquid").GetColor("_FresnelColor"));
        Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name == "Skull(Clone)" && t.position.Equals(ghost.transform.position));

        // Names of the clips playing on the master's own object, joined by commas, so an exact
        // match also shows that no other track is on.
        string Music() => string.Join(",", Object.FindObjectsOfType<AudioSource>().Where(s => s.gameObject == master.gameObject && s.isPlaying).Select(s => s.clip.name));
        Game.Touch(Game.Wanted(Game.Ghost(holders[1])), Game.Ghost(holders[1]));
        Game.Frames(25);
        Assert.Equal("Middle", Music());

        // With Debug set, the first item found is touched to the last two ghosts instead of their
        // wanted items, and both are expected to be laid to rest.
        Master.Debug = true;
        manager.Time.hourClock = 13;
        try
        {
            Game.Touch(Game.Find<PickupObject>(), Game.Ghost(holders[2]));
            Game.Frames(25);
            Assert.Equal("Middle", Music());
            Game.Touch(Game.Find<PickupObject>(), Game.Ghost(holders[3]));
            Assert.Empty(manager.ghost);
            Assert.Contains("Smooth", Music());
        }
        finally
        {
            Master.Debug = false;
        }
    }

    [Fact]
    public void AWanderingGhostHeadsForANewSpotEveryWanderTimerAndStandsStillWhileItTalks()
    {
        var player = Game.House().NonVRAvatar;
        var ghost = Game.Ghost(Game.Find<GhostManager>().ghost[1]);
        var wandering = ghost.GetComponent<WanderingAI>();
        var agent = ghost.GetComponent<NavMeshAgent>();
        // With a one-second timer, eleven frames span more than one timer, so a destination has
        // been picked, and a second span should pick a different one.
        wandering.wanderTimer = 1;
        Game.Frames(11);
        Vector3 spot = agent.destination;
        Assert.True(Vector3.Distance(spot, ghost.transform.position) <= wandering.wanderRadius);
        Game.Frames(11);
        Assert.NotEqual(spot, agent.destination);

        // Once the player is beside it, the ghost is expected to keep exactly the same position
        // for two seconds.
        player.transform.position = ghost.transform.position + new Vector3(2, 0, 0);
        Game.Frames(2);
        Vector3 standing = ghost.transform.position;
        Game.Frames(20);
        Assert.Equal(standing, ghost.transform.position);
    }
}
