/*
 * Checks plistParse.XParsePlist against two fixtures in data/ under the test output directory. The
 * first is a format 2 sheet holding an unrotated frame, a rotated frame and the sheet metadata.
 * The second is a format 1 sheet whose frames have no rotated key. Each rectangle is compared as
 * origin x, origin y, width and height, and each vector as x and y.
 */
using System;
using System.IO;
using PlistData;
using Xunit;

public class PlistDataTests
{
    [Fact]
    public void SampleFramesAndMetadataAreRead()
    {
        Frames frames = plistParse.XParsePlist(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data/sample.plist"));
        // Frames come back in the order the asserts expect, with hero_idle.png first and
        // hero_jump.png second.
        Assert.Equal(2, frames.frames.Count);

        Frame idle = frames.frames[0];
        Assert.Equal("hero_idle.png", idle.name);
        Assert.Equal(new[] { 2, 2, 64, 96 }, new[] { idle.frameRect.srcPoint.x, idle.frameRect.srcPoint.y, idle.frameRect.width, idle.frameRect.height });
        // Offsets can be negative, so they are parsed as signed values.
        Assert.Equal(new[] { -3, -5 }, new[] { idle.offset.x, idle.offset.y });
        Assert.False(idle.rotated);
        Assert.Equal(new[] { 0, 0, 64, 96 }, new[] { idle.sourceColorRect.srcPoint.x, idle.sourceColorRect.srcPoint.y, idle.sourceColorRect.width, idle.sourceColorRect.height });
        Assert.Equal(new[] { 64, 96 }, new[] { idle.sourceSize.x, idle.sourceSize.y });

        Frame rotated = frames.frames[1];
        Assert.Equal("hero_jump.png", rotated.name);
        // For the rotated frame, frameRect is 80x60 while sourceColorRect below is 60x80, so each
        // rectangle is read as written in the sheet and not swapped back.
        Assert.Equal(new[] { 68, 2, 80, 60 }, new[] { rotated.frameRect.srcPoint.x, rotated.frameRect.srcPoint.y, rotated.frameRect.width, rotated.frameRect.height });
        Assert.Equal(new[] { 2, 1 }, new[] { rotated.offset.x, rotated.offset.y });
        Assert.True(rotated.rotated);
        Assert.Equal(new[] { 1, 13, 60, 80 }, new[] { rotated.sourceColorRect.srcPoint.x, rotated.sourceColorRect.srcPoint.y, rotated.sourceColorRect.width, rotated.sourceColorRect.height });
        Assert.Equal(new[] { 68, 96 }, new[] { rotated.sourceSize.x, rotated.sourceSize.y });

        // format is read as a number, and both texture names are the same file in this sample.
        Assert.Equal(2, frames.metadata.format);
        Assert.Equal("hero.png", frames.metadata.realTextureFileName);
        Assert.Equal(new[] { 256, 128 }, new[] { frames.metadata.size.x, frames.metadata.size.y });
        Assert.Equal("hero.png", frames.metadata.textureFileName);

        // A format 1 frame has no rotated key; each value still goes to the field its key names.
        Frame unrotated = plistParse.XParsePlist(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data/format1.plist")).frames[0];
        // With no rotated key between them, sourceColorRect and sourceSize still get their own
        // values, (2, 0, 30, 32) and 32x32, and are not shifted into a neighbouring field.
        Assert.Equal(new[] { 2, 0, 30, 32 }, new[] { unrotated.sourceColorRect.srcPoint.x, unrotated.sourceColorRect.srcPoint.y, unrotated.sourceColorRect.width, unrotated.sourceColorRect.height });
        Assert.Equal(new[] { 32, 32 }, new[] { unrotated.sourceSize.x, unrotated.sourceSize.y });
    }
}
