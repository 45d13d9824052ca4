/*
 * Tests the in-level behaviours by building bare GameObjects, setting fields with Set, sending
 * physics messages with SendMessage and stepping frames with EngineHost.Frame. Each test then
 * asserts sprites, positions, velocities or settings. Block damage, breakaway pieces, clouds,
 * parallax, the frame cap and the frame counter each use small objects of their own. The free-look
 * tests go through Play to reach level 2 and its camera.
 */
using TMPro;
using UnityEngine;
using Xunit;

public class WorldTests : SceneTest
{
    [Fact]
    public void Block_health_falls_in_bands_and_below_zero_the_block_is_destroyed()
    {
        var sprites = new[] { new Sprite(), new Sprite(), new Sprite() };
        var block = Scenes.Make("Block");
        var renderer = block.AddComponent<SpriteRenderer>();
        block.AddComponent<Destroy>().Set("Health", 90f).Set("sprites", sprites);
        EngineHost.Frame(0.02f);
        // Bands of ceil(90 / 3) = 30: 65 health shows sprites[2].
        block.SendMessage("OnCollisionEnter2D", new Collision2D { relativeVelocity = new Vector2(0, -25) });
        Assert.Same(sprites[2], renderer.sprite);
        // A joint break takes 2000 x 0.02 s = 40.
        block.SendMessage("OnJointBreak2D", new Joint2D { reactionForce = new Vector2(2000, 0) });
        // 65 minus 40 leaves 25, in the lowest band, so sprites[0] shows.
        Assert.Same(sprites[0], renderer.sprite);
        // A hit at speed 30 takes health from 25 to -5, below zero. The block is destroyed, which
        // Unity's bool conversion reports as false.
        block.SendMessage("OnCollisionEnter2D", new Collision2D { relativeVelocity = new Vector2(30, 0) });
        Assert.False(block);
    }

    [Fact]
    public void Breakaway_piece_is_pushed_by_the_force_beyond_its_joint_and_spun()
    {
        var piece = Scenes.Make("Piece");
        var body = piece.AddComponent<Rigidbody2D>();
        piece.AddComponent<Destroyables>();
        // A 0.5 s frame runs before the break. The reaction force exceeds the break force of 200
        // by 300, and the piece ends with velocity (0, 150) and spin 25.
        EngineHost.Frame(0.5f);
        piece.SendMessage("OnJointBreak2D", new Joint2D { reactionForce = new Vector2(0, 500), breakForce = 200 });
        Assert.Equal((new Vector2(0, 150), 25f), (body.velocity, body.angularVelocity));
    }

    [Fact]
    public void Clouds_slide_right_until_they_reach_x_1000()
    {
        var clouds = Scenes.Make("Clouds").AddComponent<Clouds>();
        EngineHost.Frame(0.125f);
        // From x 0, a 0.125 s frame moves the clouds 375, which is 3000 a second. After five more
        // frames they rest at 1125, the first step past 1000, not at 2250.
        Assert.Equal(375, clouds.transform.position.x);
        Frames(5, 0.125f);
        Assert.Equal(1125, clouds.transform.position.x);
    }

    [Fact]
    public void Parallax_follows_the_tracked_objects_displacement_scaled_per_axis()
    {
        var tracked = Scenes.Make("Tracked");
        var layer = Scenes.Make("Layer").AddComponent<ParallaxEffect>().Set("obj", tracked);
        layer.parallax_effect_x = 0.5f;
        layer.parallax_effect_y = 0.25f;
        var still = Scenes.Make("Still").AddComponent<ParallaxEffect>();
        EngineHost.Frame(0.02f);
        tracked.transform.position = new Vector3(10, 20);
        EngineHost.Frame(0.02f);
        // The layer moves 10 × 0.5 = 5 and 20 × 0.25 = 5. A layer with no tracked object and
        // default factors stays at the origin.
        Assert.Equal((new Vector3(5, 5), Vector3.zero), (layer.transform.position, still.transform.position));
    }

    [Fact]
    public void Free_look_drag_moves_the_body_opposite_the_finger_and_a_quick_one_flicks_it()
    {
        var level = Play(2);
        // switchcam enters free look before the drags.
        level.Switch.switchcam();
        EngineHost.Frame(0.5f);
        var body = level.FreeLook;
        // 1080 pixels over a view 10 high: 108 pixels a unit.
        level.FreeLookDrag.OnBeginDrag(new());
        // Moving the finger 216 pixels left shifts the body 2 units right.
        level.FreeLookDrag.OnDrag(new() { pressPosition = new Vector2(500, 500), position = new Vector2(284, 500) });
        Assert.Equal(new Vector3(2, 0), body.transform.position);
        // A half-second pause before release makes the drag slow, so it leaves no velocity.
        EngineHost.Frame(0.5f);
        level.FreeLookDrag.OnEndDrag(new());
        Assert.Equal(Vector2.zero, body.velocity);

        level.FreeLookDrag.OnBeginDrag(new());
        // A drag of 108 pixels down lifts the body 1 unit. Releasing in the same frame flicks it
        // upward at 5.
        level.FreeLookDrag.OnDrag(new() { pressPosition = new Vector2(500, 500), position = new Vector2(500, 392) });
        level.FreeLookDrag.OnEndDrag(new());
        Assert.Equal((new Vector3(2, 1), new Vector2(0, 5)), (body.transform.position, body.velocity));
    }

    [Fact]
    public void Free_look_body_stays_within_the_boundary_less_half_the_view()
    {
        var level = Play(2);
        var body = level.FreeLook.transform;
        float halfWidth = 5 * level.Camera.aspect;
        body.position = new Vector3(100, -100);
        EngineHost.Frame(0.02f);
        // x is clamped to 30 less half the view width and y to -5. The opposite corner gives -30
        // plus the half width and 25.
        Assert.Equal(new Vector3(30 - halfWidth, -5), body.position);
        body.position = new Vector3(-100, 100);
        EngineHost.Frame(0.02f);
        Assert.Equal(new Vector3(-30 + halfWidth, 25), body.position);
    }

    [Fact]
    public void Frame_cap_is_60()
    {
        Scenes.Make("Fps").AddComponent<FpsLimitter>();
        EngineHost.Frame(0.02f);
        // One frame is enough for Application.targetFrameRate to become 60.
        Assert.Equal(60, Application.targetFrameRate);
    }

    [Fact]
    public void Frame_counter_shows_one_over_delta_time()
    {
        var text = Scenes.Make("Text").AddComponent<TextMeshProUGUI>();
        Scenes.Make("Frames").AddComponent<Frames>().Set("Text", text);
        EngineHost.Frame(0.03125f);
        // 1 / 0.03125 = 32, shown as text with no decimals.
        Assert.Equal("32", text.text);
    }
}
