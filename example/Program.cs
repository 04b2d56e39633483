using System;
using UnityEngine;
using Valve.VR;

// Plays a short session in the music room, as a player would: the controllers' buttons and
// touchpads and the hands' moves, one use of each part, printing what the scripts log and play.
Scene room = new Scene();
Say("The room starts");
// The first frame gives every script Awake and then Start, so no input is read before this.
room.Frames(2);

Say("The left hand strikes the drum");
room.Touch(room.left, room.drum.transform.position);

Say("Left menu held, the right hand points at the drumstick card, menu let go");
room.leftInput.Hold(EVRButtonId.k_EButton_ApplicationMenu, true);
// Raising the right hand 0.5 m lines it up with the drumstick card, which sits 0.5 m above the
// controller card on the left hand's menu.
room.right.transform.localPosition += new Vector3(0, 0.5f, 0);
// A Device takes in its held buttons once a frame, so the press needs a frame before the release,
// and the release a later one.
room.Frames(2);
room.leftInput.Hold(EVRButtonId.k_EButton_ApplicationMenu, false);
room.right.transform.localPosition -= new Vector3(0, 0.5f, 0);
room.Frames(2);
Say("Drumstick in the right hand: " + room.right.transform.FindChild("Drumstick").gameObject.activeSelf + "; it strikes the drum");
room.Touch(room.right, room.drum.transform.position);

Say("Left menu held with the right hand on the hand card, menu let go: hands again");
room.leftInput.Hold(EVRButtonId.k_EButton_ApplicationMenu, true);
room.Frames(2);
room.leftInput.Hold(EVRButtonId.k_EButton_ApplicationMenu, false);
room.Frames(2);

Say("The right hand grabs a mallet and throws it down onto the xylophone");
Vector3 rest = room.right.transform.localPosition;
room.right.transform.position = room.mallet.transform.position;
room.Frames(1);
room.rightInput.Hold(EVRButtonId.k_EButton_Grip, true);
room.Frames(1);
room.right.transform.position -= new Vector3(0, 0.04f, 0);
room.rightInput.Hold(EVRButtonId.k_EButton_Grip, false);
room.Frames(15);
Say("Mallet velocity " + room.mallet.GetComponent<Rigidbody>().velocity);
room.right.transform.localPosition = rest;

Say("The left hand freezes the other mallet with A and leaves it hanging");
room.leftInput.Hold(EVRButtonId.k_EButton_A, true);
room.Touch(room.left, room.otherMallet.transform.position);
room.leftInput.Hold(EVRButtonId.k_EButton_A, false);
Say("Other mallet kinematic: " + room.otherMallet.GetComponent<Rigidbody>().isKinematic);

Say("A held on the right hand aims the teleport at the floor; let go");
room.rightInput.Hold(EVRButtonId.k_EButton_A, true);
room.Frames(3);
Say("Marker at " + room.marker.transform.position + ", colour " + room.marker.GetComponent<MeshRenderer>().material.color);
room.rightInput.Hold(EVRButtonId.k_EButton_A, false);
room.Frames(2);
Say("Rig now at " + room.rig.transform.position);

Say("Right touchpad pushed right: snap turn");
room.rightInput.SetAxis(EVRButtonId.k_EButton_Axis0, new Vector2(1, 0));
room.Frames(3);
room.rightInput.SetAxis(EVRButtonId.k_EButton_Axis0, new Vector2(0, 0));
room.Frames(1);
Say("Rig faces " + room.rig.transform.forward);

Say("Second rig: ControllerScript turns it left, telnorixWand2 picks up the cube");
room.turnerInput.SetAxis(EVRButtonId.k_EButton_Axis0, new Vector2(-1, 0));
room.Frames(2);
room.wand.transform.position = room.cube.transform.position;
room.Frames(2);
room.wandInput.Hold(EVRButtonId.k_EButton_Grip, true);
room.Frames(2);
// The parent is null unless the cube was picked up, which prints an empty name.
Say("Second rig faces " + room.secondRig.transform.forward + "; cube held by " + room.cube.transform.parent?.name);

Say("The blinker blinks at 0.5 and fades back");
room.blinker.GetComponent<ColorBlink>().Blink(0.5f);
Say("Colour " + room.blinker.GetComponent<MeshRenderer>().material.GetColor("_EmissionColor"));
room.Frames(50);
Say("Colour " + room.blinker.GetComponent<MeshRenderer>().material.GetColor("_EmissionColor"));

Say("The left hand presses buttons on the four boards, and they play for a bar");
// Choose touches the button in column 0, row 1, then the control button 1.5 m in front of that
// column.
room.Choose(room.soundBoard, 0, 1);
room.Choose(room.soundBoardVRTK, 1, 2);
// The loop board has no control buttons, so its buttons are touched alone.
room.Touch(room.left, Scene.Key(room.loopBoard, 0, 0));
room.Touch(room.left, Scene.Key(room.loopBoard, 3, 3));
room.Choose(room.loopBoardOld, 2, 1);
room.Frames(100);

static void Say(string text)
{
    // The "== " prefix sets narration apart from lines written through Debug.Log.
    Console.WriteLine("== " + text);
}
