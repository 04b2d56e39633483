/*
 * Checks instruments and boards by moving hands or objects into them, stepping frames and counting
 * sounds with Plays, which reads the log that RoomTest captures. Play counts build up over a test,
 * so each assertion expects the total so far. Plays matches clip names as substrings, so a prefix
 * such as "sequencer " matches a family of clips and a trailing space pins one exact name. Two
 * static helpers find a column's row buttons by their object names.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The instruments and boards: drum, xylophone, colour blink, push button, sequencers, loop boards.
/// </summary>
public class InstrumentTests : RoomTest {

    [Fact]
    public void DrumPlaysForTheDrumstickAndAgainEachTimeTheHandEnters()
    {
        Vector3 drum = room.drum.transform.position;
        // With Drumstick shown instead of Model the drum plays once; each later Touch by the bare
        // hand counts as a new entry, so two touches bring the total to 3.
        room.left.transform.FindChild("Model").gameObject.SetActive(false);
        room.left.transform.FindChild("Drumstick").gameObject.SetActive(true);
        room.Touch(room.left, drum);
        Assert.Equal(1, Plays("drum"));
        room.left.transform.FindChild("Model").gameObject.SetActive(true);
        room.left.transform.FindChild("Drumstick").gameObject.SetActive(false);
        room.Touch(room.left, drum);
        room.Touch(room.left, drum);
        Assert.Equal(3, Plays("drum"));

        // A mallet resting on the drum for two frames adds no play.
        room.mallet.transform.position = drum;
        room.Frames(2);
        Assert.Equal(3, Plays("drum"));
    }

    [Fact]
    public void XylophoneVolumeFollowsMalletSpeedAndEachMalletLeavesBeforeStrikingAgain()
    {
        const float referenceSpeed = 1.289984f;
        AudioSource bar = room.xylophone.GetComponent<AudioSource>();
        Vector3 rest = room.mallet.transform.position;
        // Half of referenceSpeed downward is expected to give volume 0.5, so volume follows speed
        // over referenceSpeed.
        room.mallet.GetComponent<Rigidbody>().velocity = new Vector3(0, -referenceSpeed / 2, 0);
        // At 3, above referenceSpeed, the volume is expected to stop at 1.
        room.otherMallet.GetComponent<Rigidbody>().velocity = new Vector3(0, -3, 0);
        room.Frames(1);
        room.mallet.transform.position = room.xylophone.transform.position;
        room.Frames(1);
        Assert.Equal(0.5f, bar.volume, 3);
        room.otherMallet.transform.position = room.xylophone.transform.position;
        room.Frames(2);
        Assert.Equal(1f, bar.volume);
        Assert.Equal(2, Plays("xylophone"));
        // Moving the mallet out for one frame and back lets it strike again, raising the count to
        // 3.
        room.mallet.transform.position = rest;
        room.Frames(1);
        room.mallet.transform.position = room.xylophone.transform.position;
        room.Frames(1);
        Assert.Equal(3, Plays("xylophone"));
    }

    [Fact]
    public void BlinkSamplesTheGradientAndTheColourFadesBack()
    {
        ColorBlink blink = room.blinker.GetComponent<ColorBlink>();
        Material material = room.blinker.GetComponent<MeshRenderer>().material;
        blink.colorTreshold = 2;
        room.Frames(1);
        blink.Blink(1);
        Assert.Equal(new Color(0.5f, 0, 0.5f), material.GetColor("_EmissionColor"));
        room.Frames(1);
        // One frame of 0.02 s at fadeSpeed 1 closes 2% of the gap to the resting white.
        Assert.Equal(0.51f, material.GetColor("_EmissionColor").r, 4);
        // Green rises from 0 by 2% of the gap to white's 1, giving 0.02; red goes from 0.5 to 0.5
        // + 0.02 × 0.5 = 0.51.
        Assert.Equal(0.02f, material.GetColor("_EmissionColor").g, 4);
    }

    [Fact]
    public void BlinkWithoutAPropertyNameUsesTheMainColour()
    {
        ColorBlink blink = room.blinker.GetComponent<ColorBlink>();
        Material material = room.blinker.GetComponent<MeshRenderer>().material;
        // With an empty property name, ColorBlink writes material.color: Blink(0) makes it red,
        // and one frame later green has closed 2% of the gap to white.
        blink.materialColorId = "";
        material.color = Color.white;
        room.Frames(1);
        blink.Blink(0);
        Assert.Equal(Color.red, material.color);
        room.Frames(1);
        Assert.Equal(0.02f, material.color.g, 4);
    }

    [Fact]
    public void PushButtonFlipsOncePerPressSinksAndColoursItself()
    {
        StaticButtonScript button = room.soundBoard.GetComponent<SoundBoardScript>().controlButtons[0];
        Transform cylinder = button.transform.FindChild("Cylinder");
        Vector3 key = Scene.Key(room.soundBoard, 0, -1);
        Vector3 leftRest = room.left.transform.localPosition;
        Vector3 rightRest = room.right.transform.localPosition;
        room.left.transform.position = key;
        // Fifteen frames with the left hand in the key let the cylinder sink fully to -0.9, and
        // the button turns on and blue.
        room.Frames(15);
        Assert.True(button.on);
        Assert.Equal(Color.blue, cylinder.GetComponent<MeshRenderer>().material.color);
        Assert.Equal(-0.9f, cylinder.localPosition.y);
        // A second hand entering while the first is still inside does not flip the button again.
        room.right.transform.position = key;
        room.Frames(2);
        Assert.True(button.on);
        room.left.transform.localPosition = leftRest;
        room.right.transform.localPosition = rightRest;
        // Once both hands leave, fifteen frames bring the cylinder back to 0; only then does a new
        // touch flip the button off and red.
        room.Frames(15);
        Assert.Equal(0f, cylinder.localPosition.y);
        room.Touch(room.left, key);
        Assert.False(button.on);
        Assert.Equal(Color.red, cylinder.GetComponent<MeshRenderer>().material.color);
    }

    [Fact]
    public void SequencerPlaysTheSelectedRowOnTheBeatsWhoseControlIsOn()
    {
        Transform column = room.soundBoard.GetComponent<SoundBoardScript>().buttonColumns[1];
        // Choosing row 2 in column 1 colours only that row blue and leaves every row button off.
        room.Choose(room.soundBoard, 1, 2);
        for (int row = 0; row < 4; row++)
        {
            Transform button = Row(column, "StaticButton", row).FindChild("buttonCollider");
            Assert.False(button.GetComponent<StaticButtonScript>().on);
            Assert.Equal(row == 2 ? Color.blue : Color.red, button.FindChild("Cylinder").GetComponent<MeshRenderer>().material.color);
        }
        // Within 100 frames the chosen row plays once as "sequencer 6", and 100 more give a second
        // play; the space in "sequencer " keeps "sequencerVRTK" clips from matching.
        room.Frames(100);
        Assert.Equal(1, Plays("sequencer 6"));
        room.Frames(100);
        Assert.Equal(2, Plays("sequencer "));
    }

    [Fact]
    public void VRTKSequencerPlaysEachBeatOnItsOwnSpeaker()
    {
        Transform column = room.soundBoardVRTK.GetComponent<SoundBoardScriptVRTK>().buttonColumns[2];
        room.Frames(1);
        // Before any choice row 0 shows blue; choosing row 1 in column 2 turns it red.
        Assert.Equal(Color.blue, Shown(column, 0));
        room.Choose(room.soundBoardVRTK, 2, 1);
        Assert.Equal(Color.red, Shown(column, 0));
        room.Frames(100);
        Assert.Equal(1, Plays("sequencerVRTK "));
        // The third AudioSource on Speaker, index 2 for column 2, is expected to carry
        // "sequencerVRTK 9" after the choice.
        Assert.Equal("sequencerVRTK 9", room.soundBoardVRTK.transform.FindChild("Speaker").GetComponents<AudioSource>()[2].clip.name);
    }

    [Fact]
    public void LoopBoardPlaysEveryButtonThatIsOnAtEachBar()
    {
        AudioSource[] speakers = room.loopBoard.transform.FindChild("Speaker").GetComponents<AudioSource>();
        // The board has 16 sources named loop 0 to loop 15; keys (1, 2) and (3, 0) are expected to
        // play loop 6 and loop 12, matching first × 4 + second.
        room.Touch(room.left, Scene.Key(room.loopBoard, 1, 2));
        room.Touch(room.left, Scene.Key(room.loopBoard, 3, 0));
        for (int i = 0; i < 16; i++)
        {
            Assert.Equal("loop " + i, speakers[i].clip.name);
        }
        room.Frames(40);
        Assert.Equal(1, Plays("loop 6 "));
        Assert.Equal(1, Plays("loop 12 "));
        // Touching (1, 2) again turns it off, so over the next 100 frames only loop 12 plays
        // again.
        room.Touch(room.left, Scene.Key(room.loopBoard, 1, 2));
        room.Frames(100);
        Assert.Equal(1, Plays("loop 6 "));
        Assert.Equal(2, Plays("loop 12 "));
    }

    [Fact]
    public void ColumnLoopBoardPlaysEachSelectedRowWhoseControlIsOn()
    {
        Transform column = room.loopBoardOld.GetComponent<LoopBoardScriptVRTK_old>().buttonColumns[2];
        room.Frames(1);
        Assert.Equal(Color.blue, Shown(column, 0));
        // Choosing row 3 in column 2 is expected to show row 3 blue.
        room.Choose(room.loopBoardOld, 2, 3);
        Assert.Equal(Color.blue, Shown(column, 3));
        room.Frames(40);
        Assert.Equal(1, Plays("columnLoop "));
        Assert.Equal("columnLoop 11", room.loopBoardOld.transform.FindChild("Speaker").GetComponents<AudioSource>()[2].clip.name);
    }

    /// <summary>
    /// The colour a VRTK board shows on a row's button.
    /// </summary>
    static Color Shown(Transform column, int row)
    {
        return Row(column, "Button", row).FindChild("Cylinder").GetComponent<MeshRenderer>().material.color;
    }

    static Transform Row(Transform column, string button, int row)
    {
        // Row 0 uses the bare name and later rows add " (n)", so row 2 of "Button" is "Button
        // (2)".
        return column.FindChild(row == 0 ? button : button + " (" + row + ")");
    }
}
