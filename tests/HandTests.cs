/*
 * Drives the hand scripts in a fresh room per test by placing hands, holding or releasing
 * controller buttons, stepping frames and then checking parents, physics flags, renderers and rig
 * transforms. Inputs take effect only once Frames runs, so each test alternates set-up, a frame
 * step and assertions. The menu and teleport tests also read the right hand's line renderer, which
 * is expected to be on only while the menu is open or A is held.
 */
using UnityEngine;
using Valve.VR;
using Xunit;

/// <summary>
/// The hands: grab, throw, freeze, the hand or drumstick menu, teleport, snap turn, simple grab.
/// </summary>
public class HandTests : RoomTest {
    /// <summary>
    /// Shorthands for the three buttons these tests use: Grip grabs, A freezes a held object or
    /// aims a teleport, and Menu opens the card menu.
    /// </summary>
    const EVRButtonId Grip = EVRButtonId.k_EButton_Grip;
    const EVRButtonId A = EVRButtonId.k_EButton_A;
    const EVRButtonId Menu = EVRButtonId.k_EButton_ApplicationMenu;

    [Fact]
    public void GripCarriesAnObjectAndLettingGoThrowsItWithTheLastMove()
    {
        Rigidbody body = room.mallet.GetComponent<Rigidbody>();
        // The hand is moved onto the mallet and a frame is stepped before Grip is pressed, so
        // contact and press fall in separate frames, as in every grab here.
        room.left.transform.position = room.mallet.transform.position;
        room.Frames(1);
        room.leftInput.Hold(Grip, true);
        room.Frames(1);
        Assert.Equal(room.left.transform, room.mallet.transform.parent);
        Assert.True(body.isKinematic);

        // While something is held, the menu cannot open.
        room.leftInput.Hold(Menu, true);
        // Two frames are stepped, the same wait the menu test uses before expecting the menu to be
        // open.
        room.Frames(2);
        Assert.False(room.left.transform.FindChild("Menu").gameObject.activeSelf);
        room.leftInput.Hold(Menu, false);

        // Another object passing through the hand leaves the held one held.
        room.Touch(room.otherMallet, room.left.transform.position);
        // The held mallet is expected to rise by exactly the hand's 0.5, ending at height 1.5, so
        // it moves rigidly with the hand.
        room.left.transform.position += new Vector3(0, 0.5f, 0);
        room.Frames(1);
        Assert.Equal(1.5f, room.mallet.transform.position.y, 4);
        // The last move before release is 0.02 along x in one frame; at the 0.02 s frame these
        // tests use, that is 0.02 / 0.02 = 1 unit per second, the velocity asserted after letting
        // go.
        room.left.transform.position += new Vector3(0.02f, 0, 0);
        room.leftInput.Hold(Grip, false);
        room.Frames(1);
        Assert.Null(room.mallet.transform.parent);
        Assert.False(body.isKinematic);
        Assert.Equal(1f, body.velocity.x, 3);
    }

    [Fact]
    public void APressFreezesTheHeldObjectWhereItIs()
    {
        // With A held at release, the object is expected to stay kinematic with zero velocity and
        // to stay at frozenAt, instead of taking the 0.02 throw move.
        Rigidbody body = room.otherMallet.GetComponent<Rigidbody>();
        Vector3 rest = room.left.transform.localPosition;
        room.left.transform.position = room.otherMallet.transform.position;
        room.Frames(1);
        room.leftInput.Hold(Grip, true);
        room.Frames(1);
        room.leftInput.Hold(A, true);
        room.Frames(1);
        Vector3 frozenAt = room.otherMallet.transform.position;
        room.left.transform.position += new Vector3(0.02f, 0, 0);
        room.leftInput.Hold(Grip, false);
        room.leftInput.Hold(A, false);
        room.Frames(1);
        // Returning the hand to its starting local position and stepping three frames shows that
        // the frozen object neither follows the hand nor falls.
        room.left.transform.localPosition = rest;
        room.Frames(3);
        Assert.Null(room.otherMallet.transform.parent);
        Assert.True(body.isKinematic);
        Assert.Equal(new Vector3(0, 0, 0), body.velocity);
        Assert.Equal(frozenAt, room.otherMallet.transform.position);
    }

    [Fact]
    public void MenuCardPickedByTheRightHandSwitchesBothHands()
    {
        GameObject menu = room.left.transform.FindChild("Menu").gameObject;
        Material handCard = menu.transform.FindChild("ControllerCard").GetComponent<SpriteRenderer>().material;
        Material stickCard = menu.transform.FindChild("DrumstickCard").GetComponent<SpriteRenderer>().material;
        LineRenderer line = room.right.GetComponent<LineRenderer>();
        room.leftInput.Hold(Menu, true);
        // Raising the right hand by 0.5 aims it at the drumstick card: the card being pointed at
        // turns red and the other stays white.
        room.right.transform.localPosition += new Vector3(0, 0.5f, 0);
        room.Frames(2);
        Assert.True(menu.activeSelf);
        Assert.True(line.enabled);
        Assert.Equal(Color.red, stickCard.color);
        Assert.Equal(Color.white, handCard.color);
        // Releasing Menu applies the pointed card to both hands, not only the left hand that
        // opened the menu: each shows Drumstick and hides Model.
        room.leftInput.Hold(Menu, false);
        room.Frames(1);
        Assert.False(menu.activeSelf);
        Assert.False(line.enabled);
        foreach (GameObject hand in new[] { room.left, room.right })
        {
            Assert.True(hand.transform.FindChild("Drumstick").gameObject.activeSelf);
            Assert.False(hand.transform.FindChild("Model").gameObject.activeSelf);
        }

        // Lowering the right hand again aims it at the controller card, and the second release
        // switches both hands back to Model.
        room.right.transform.localPosition -= new Vector3(0, 0.5f, 0);
        room.leftInput.Hold(Menu, true);
        room.Frames(2);
        Assert.Equal(Color.red, handCard.color);
        Assert.Equal(Color.white, stickCard.color);
        room.leftInput.Hold(Menu, false);
        room.Frames(1);
        foreach (GameObject hand in new[] { room.left, room.right })
        {
            Assert.False(hand.transform.FindChild("Drumstick").gameObject.activeSelf);
            Assert.True(hand.transform.FindChild("Model").gameObject.activeSelf);
        }
    }

    [Fact]
    public void HoldingAOnTheFloorShowsTheMarkerAndLettingGoTeleports()
    {
        MeshRenderer shown = room.marker.GetComponent<MeshRenderer>();
        LineRenderer line = room.right.GetComponent<LineRenderer>();
        // Holding A for three frames with the hand at its starting pose shows the marker in blue,
        // and the line's end point, index 1, sits on the marker.
        room.rightInput.Hold(A, true);
        room.Frames(3);
        Assert.True(shown.enabled);
        Assert.Equal(Color.blue, shown.material.color);
        Assert.True(line.enabled);
        Assert.Equal(room.marker.transform.position, line.GetPosition(1));
        room.rightInput.Hold(A, false);
        room.Frames(1);
        // Releasing A moves the rig to the expected x and z and turns the line off.
        Assert.Equal(0.3f, room.rig.transform.position.x, 4);
        Assert.Equal(1 / 0.7f, room.rig.transform.position.z, 4);
        Assert.False(line.enabled);
    }

    [Fact]
    public void TeleportIsRefusedOnBlockedGroundAndNotOfferedWithAnObjectInReach()
    {
        MeshRenderer shown = room.marker.GetComponent<MeshRenderer>();
        // Pointed at the floor just before the drum, the marker overlaps it.
        room.right.transform.position = new Vector3(-2, 1, 0.2f);
        room.rightInput.Hold(A, true);
        room.Frames(4);
        // A red marker means the spot is refused, and releasing A then leaves the rig at the
        // origin.
        Assert.Equal(Color.red, shown.material.color);
        room.rightInput.Hold(A, false);
        room.Frames(1);
        Assert.Equal(new Vector3(0, 0, 0), room.rig.transform.position);

        // With the mallet in reach, the same A press shows no marker at all, and the mallet is
        // expected to be kinematic.
        room.right.transform.position = room.mallet.transform.position;
        room.Frames(1);
        room.rightInput.Hold(A, true);
        room.Frames(2);
        Assert.False(shown.enabled);
        Assert.True(room.mallet.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void TouchpadPushTurnsTheRigOnceAndTheDeadZoneRearms()
    {
        room.Frames(1);
        // The right hand and a separate turner device are each checked against their own rig.
        foreach ((SteamVR_Controller.Device input, GameObject turned) in new[] { (room.rightInput, room.rig), (room.turnerInput, room.secondRig) })
        {
            // A push to 0.9 turns the rig once: forward.x of 0.7071 is sin 45°, one 45-degree
            // step, and holding the pad for three frames adds no further turn.
            input.SetAxis(EVRButtonId.k_EButton_Axis0, new Vector2(0.9f, 0));
            room.Frames(3);
            Assert.Equal(0.7071f, turned.transform.forward.x, 3);
            // At 0.5 the angle is unchanged; the -0.8 push after it turns one step back to forward
            // (0, 0, 1), so the turn was available again.
            input.SetAxis(EVRButtonId.k_EButton_Axis0, new Vector2(0.5f, 0));
            room.Frames(1);
            Assert.Equal(0.7071f, turned.transform.forward.x, 3);
            input.SetAxis(EVRButtonId.k_EButton_Axis0, new Vector2(-0.8f, 0));
            room.Frames(2);
            Assert.Equal(0f, turned.transform.forward.x, 3);
            Assert.Equal(1f, turned.transform.forward.z, 3);
        }
    }

    [Fact]
    public void SimpleGrabTakesOnlyPickupObjects()
    {
        // The wand takes the cube, and a mallet touching the wand while it holds the cube does not
        // stop the release from dropping the cube.
        room.wand.transform.position = room.cube.transform.position;
        room.Frames(1);
        room.wandInput.Hold(Grip, true);
        room.Frames(1);
        Assert.Equal(room.wand.transform, room.cube.transform.parent);
        room.Touch(room.mallet, room.wand.transform.position);
        room.wandInput.Hold(Grip, false);
        room.Frames(1);
        Assert.Null(room.cube.transform.parent);

        // Gripping the wand on the mallet leaves the mallet unparented, so only some objects can
        // be picked up this way.
        room.wand.transform.position = room.mallet.transform.position;
        room.Frames(1);
        room.wandInput.Hold(Grip, true);
        room.Frames(1);
        Assert.Null(room.mallet.transform.parent);
    }
}
