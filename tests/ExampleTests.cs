/*
 * Each test starts the host, loads the Examples scene with a Run script and checks what taps,
 * touches and button clicks did. Results are read either from object state, through Get and Find,
 * or from the text that Run returns.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;
using Xunit;

/// <summary>Job 30: the EasyTouch examples.</summary>
public class ExampleTests : GameTest
{
    static Color Colour(string name) => Get<Renderer>(name).material.color;

    [Fact]
    public void Job30_cube_select_and_double_tap_colour_the_tapped_cube()
    {
        Host.Start();
        Run("load Examples");
        // The cube's colour before any tap, kept to check that deselecting restores it.
        Color blue = Colour("Cube");
        Run("tap Cube");
        Assert.Equal(Color.red, Colour("Cube"));
        Run("tap Cube#2");
        // Tapping the second cube gives the first back its earlier colour, so only one cube is
        // shown selected at a time.
        Assert.Equal(blue, Colour("Cube"));
        Assert.Equal(Color.red, Colour("Cube#2"));
        Run("doubletap Cube");
        // A double tap gives a colour that differs from the starting one, while the other cube
        // keeps its red.
        Assert.NotEqual(blue, Colour("Cube"));
        Assert.Equal(Color.red, Colour("Cube#2"));
    }

    [Fact]
    public void Job30_a_touch_on_empty_space_leaves_a_marker_until_its_finger_lifts()
    {
        Host.Start();
        Run("load Examples\ntouch\ntouch\ntouch Cube");
        // The two touches on empty space leave two markers, and the touch on Cube leaves none.
        Assert.Equal(2, System.Linq.Enumerable.Count(Engine.Objects(), g => g.name == "FingerMarker(Clone)"));
        Run("release");
        Assert.Null(Find("FingerMarker(Clone)"));
    }

    [Fact]
    public void Job30_cameras_auto_select_auto_update_and_pickable_layers_switch()
    {
        Host.Start();
        Run("load Examples\nclick Camera2On\nclick Camera3On\nclick Camera3Off");
        // Camera3 was turned on and then off again, so only Camera2 is left in the list.
        Assert.Equal(new[] { Get<Camera>("Camera2") }, EasyTouch.cameras);
        Assert.Contains("tapped nothing", Run("tap Layer9"));
        Run("click Layer1On\nclick Layer2On\nclick Layer3On\nclick Layer1Off");
        // The expected mask keeps bits 0, 9 and 10, which is 1 + 512 + 1024 = 1537.
        Assert.Equal(1 | 1 << 9 | 1 << 10, EasyTouch.Get3DPickableLayer().value);
        Assert.Contains("tapped Layer9", Run("tap Layer9"));
        Run("click AutoSelectOff\nclick AutoUpdateOff");
        // With auto-select and auto-update off, the same tap that picked Layer9 a moment ago picks
        // nothing.
        Assert.Contains("tapped nothing", Run("tap Layer9"));
        Assert.False(EasyTouch.autoUpdatePickedObject);
    }

    [Fact]
    public void Job30_load_examples_loads_the_named_scene()
    {
        Host.Start();
        Run("load Examples");
        // The short wait gives the click time to finish loading the scene before its banner is
        // checked.
        Assert.Contains("== Scene Menu", Run("click LoadMenu\nwait 0.1"));
    }
}
