/*
 * Tests quantum objects, blink energy and picking up items in the house scene reached through
 * Game.House. Frames are advanced with Game.Frames and keys with Input.Press. Positions and
 * physics states are set directly before a frame, and the results are compared to the spawn points
 * and the camera. Master.Debug is static, so it is cleared in a finally block.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ObjectTests
{
    [Fact]
    public void SeenObjectsJumpWhenLookedAwayFromButNotWhenHeldAndGrabbedOnesAreLetGo()
    {
        var player = Game.House().NonVRAvatar;
        var items = Object.FindObjectsOfType<QuantumObjects>();
        var spots = Object.FindObjectsOfType<SpawnPoint>().Select(s => s.transform.position).ToList();
        // Three items get different states: one moving, one picked up, one grabbed.
        items[0].GetComponent<Rigidbody>().velocity = new Vector3(1, 0, 0);
        items[1].GetComponent<PickupObject>().pickedUp = true;
        items[2].GetComponent<OVRGrabbable>().isGrabbed = true;
        Vector3 held = items[1].transform.position;
        // Turning 180° takes the items out of view for the next frame.
        player.transform.rotation = Quaternion.Euler(0, 180, 0);
        Game.Frames(1);
        // The moving item must land on a spawn point at rest. The held one stays put, and the
        // grabbed one jumps and is released.
        Assert.Contains(items[0].transform.position, spots);
        Assert.Equal(Vector3.zero, items[0].GetComponent<Rigidbody>().velocity);
        Assert.Equal(held, items[1].transform.position);
        Assert.Contains(items[2].transform.position, spots);
        Assert.False(items[2].GetComponent<OVRGrabbable>().isGrabbed);

        player = Game.House().NonVRAvatar;
        var places = Object.FindObjectsOfType<QuantumObjects>().Select(q => q.transform.position).ToList();
        // With Master.Debug on, the same look-away must leave every quantum object where it was.
        Master.Debug = true;
        try
        {
            player.transform.rotation = Quaternion.Euler(0, 180, 0);
            Game.Frames(1);
            Assert.Equal(places, Object.FindObjectsOfType<QuantumObjects>().Select(q => q.transform.position));
        }
        finally
        {
            Master.Debug = false;
        }
    }

    [Fact]
    public void WhenTheSippedEnergyIsGoneThePlayerBlinksAndWhatWasSeenJumpsOutOfView()
    {
        var blink = Game.House().NonVRAvatar.GetComponent<Blink>();
        float full = blink.energy;
        blink.SipEnergy(full / 2);
        Assert.Equal(full / 2, blink.energy);
        Assert.All(Object.FindObjectsOfType<Renderer>().Where(r => r.GetComponent<QuantumObjects>()), r => Assert.True(r.isVisible));
        // The second half empties the energy. The test then expects energy back at full and every
        // quantum object's renderer out of view.
        blink.SipEnergy(full / 2);
        Assert.Equal(full, blink.energy);
        Assert.All(Object.FindObjectsOfType<Renderer>().Where(r => r.GetComponent<QuantumObjects>()), r => Assert.False(r.isVisible));
    }

    [Fact]
    public void EPicksUpTheItemInReachHoldsItBeforeTheCameraAndAHardKnockOrEDropsIt()
    {
        var player = Game.House().NonVRAvatar.transform;
        var item = Game.Find<PickupObject>();
        Assert.Equal("Outline", item.GetComponent<Renderer>().materials.Last().name);
        // Standing 1.5 units behind the item on z puts it within reach. Four frames are allowed
        // for the E press to act.
        player.position = item.transform.position - new Vector3(0, 0, 1.5f);
        Input.Press(KeyCode.E);
        Game.Frames(4);
        Assert.True(item.pickedUp);
        Assert.Equal(LayerMask.NameToLayer("Picked-up"), item.gameObject.layer);
        player.position += new Vector3(1, 0, 0);
        Game.Frames(1);
        // After the player moves, the held item is expected one unit along the camera's forward.
        Assert.Equal(Camera.main.transform.position + Camera.main.transform.forward, item.transform.position);

        var rock = new GameObject("Rock");
        rock.AddComponent<Collider>();
        var body = rock.AddComponent<Rigidbody>();
        body.isKinematic = true;
        // Speeds just under and just over breakForce are tried. The assert at the top of each pass
        // shows the slower hit keeps the item held.
        foreach (float speed in new[] { item.breakForce - 1, item.breakForce + 1 })
        {
            Assert.True(item.pickedUp);
            body.velocity = new Vector3(0, 0, -speed);
            rock.transform.position = item.transform.position;
            Game.Frames(1);
            // Moving the kinematic rock far below ends the contact before the next speed.
            rock.transform.position = new Vector3(0, -50, 0);
            Game.Frames(1);
        }
        Assert.False(item.pickedUp);
        Assert.Equal(LayerMask.NameToLayer("Interactable"), item.gameObject.layer);

        Input.Press(KeyCode.E);
        Game.Frames(4);
        Assert.True(item.pickedUp);
        // A second E press drops the item and makes its Rigidbody non-kinematic again.
        Input.Press(KeyCode.E);
        Game.Frames(1);
        Assert.False(item.pickedUp);
        Assert.False(item.GetComponent<Rigidbody>().isKinematic);
    }
}
