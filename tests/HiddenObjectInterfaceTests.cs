/*
 * These tests cover a slot that shows a text, a sprite or a region of a raw image and swaps them
 * with animations. The constructor builds the slot with an Animator, a Text, an Image whose
 * RectTransform is 90 by 10, and a RawImage; each test calls a Refresh method and runs frames past
 * the slot's waits.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HiddenObjectInterfaceTests : EngineTest
{
    private readonly HiddenObjectInterface slot;

    public HiddenObjectInterfaceTests()
    {
        GameObject slotObject = new GameObject("HiddenObject");
        // The Animator shares the slot's object, and the tests read from it the state that was
        // last played.
        slotObject.AddComponent<Animator>();
        this.slot = slotObject.AddComponent<HiddenObjectInterface>();
        this.slot.hiddenObjectText = new GameObject("Text").AddComponent<Text>();
        GameObject image = new GameObject("Image");
        // The RectTransform replaces the plain Transform; its width of 90 is kept by the height
        // test below.
        image.AddComponent<RectTransform>().sizeDelta = new Vector2(90, 10);
        this.slot.hiddenObjectImage = image.AddComponent<Image>();
        this.slot.hiddenObjectRawImage = new GameObject("RawImage").AddComponent<RawImage>();
    }

    [Fact]
    public void TextRefreshSwapsAfterTheDepartingWait()
    {
        this.slot.SetText("Key");
        this.slot.RefreshTextGraphics("Lamp");
        Engine.RunFrame(0.5f);
        Assert.Equal("Key", this.slot.hiddenObjectText.text);
        Assert.Equal("HiddenObjectDeparting", this.slot.GetComponent<Animator>().playedState);

        // After 0.5 s the old text still shows, and by 0.75 s in all the new one does, so the swap
        // falls between the two.
        Engine.RunFrame(0.25f);
        Assert.Equal("Lamp", this.slot.hiddenObjectText.text);
        Assert.Equal("HiddenObjectComing", this.slot.GetComponent<Animator>().playedState);
    }

    [Theory]
    [InlineData(60, 60, 70)]
    [InlineData(60, 80, 150)]
    public void ImageSlotHeightFollowsTheSpriteSize(float width, float height, float slotHeight)
    {
        // Both sprites are 60 wide: a sprite 60 high gives a slot 70 high, and one 80 high, only
        // 20 more, gives 150.
        Sprite sprite = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
        this.slot.RefreshImageGraphics(sprite);
        Engine.RunFrame(0.75f);

        Assert.Same(sprite, this.slot.hiddenObjectImage.sprite);
        RectTransform rect = this.slot.hiddenObjectImage.GetComponent<RectTransform>();
        Assert.Equal(new Vector2(90, slotHeight), rect.sizeDelta);
    }

    [Fact]
    public void RawImageRegionIsShownInTheSlotsOwnRawImage()
    {
        RawImage slotRawImage = this.slot.hiddenObjectRawImage;
        RawImage clue = new GameObject("Clue").AddComponent<RawImage>();
        clue.uvRect = new Rect(0.25f, 0.5f, 0.25f, 0.25f);
        // The slot keeps its own RawImage and copies only the clue's uvRect into it.
        this.slot.SetRawImage(clue);
        Assert.Equal(clue.uvRect, slotRawImage.uvRect);

        RawImage next = new GameObject("Next").AddComponent<RawImage>();
        next.uvRect = new Rect(0.5f, 0, 0.5f, 0.5f);
        this.slot.RefreshRawImageGraphics(next);
        Engine.RunFrame(0.75f);

        Assert.Same(slotRawImage, this.slot.hiddenObjectRawImage);
        Assert.Equal(next.uvRect, slotRawImage.uvRect);
        // The source's rect stays as it was set, so the refresh writes nothing back.
        Assert.Equal(new Rect(0.25f, 0.5f, 0.25f, 0.25f), clue.uvRect);
    }
}
