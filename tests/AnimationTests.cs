using UnityEngine;
using Xunit;

public class AnimationTests : Play
{
    static float[] Frame(Material m)
    {
        return new[] { m.mainTextureOffset.x, m.mainTextureOffset.y, m.mainTextureScale.x, m.mainTextureScale.y };
    }

    [Fact]
    public void SheetsShowTheirFramesMirroredAsTheySay()
    {
        Game();
        Engine.Frame();
        // The mouse's still frame (0, 0, 128, 256) of a 1024 sheet, mirrored both ways.
        Assert.Equal(new[] { 0.125f, 0.75f, -0.125f, 0.25f }, Frame(Find<Renderer>("Mouse").material));

        Engine.Load("MainMenu");
        Material prisoner = Find<Renderer>("Prisoner").material;
        // The walking prisoner, right of centre, is not mirrored: its sheet's y axis is flipped.
        Assert.Equal(new[] { 0f, -0.125f, 0.25f, -0.125f }, Frame(prisoner));
        Engine.Run(0.1f);
        Assert.Equal(2, Find<PrisonerAnimationSheet>("Prisoner").GetCurrentFrame());
        Assert.Equal(new[] { 0.25f, 0f, 0.25f, -0.125f }, Frame(prisoner));
    }
}
