/*
 * Checks that a resource path loads as a new object placed under the given parent, with the given
 * local position and scale.
 */
using UnityEngine;
using Xunit;

[Collection("Game")]
public class LoadResourcesTests
{
    [Fact]
    public void ALoadedObjectIsACopyPlacedUnderItsParent()
    {
        GameObject parent = new GameObject("Anchor");
        GameObject obj = LoadResources.GetResourceObject("UI/Prompt", parent.transform, new Vector3(1, 2, 3), new Vector3(2, 2, 2));

        Assert.Same(parent.transform, obj.transform.parent);
        Assert.Equal(new Vector3(1, 2, 3), obj.transform.localPosition);
        Assert.Equal(new Vector3(2, 2, 2), obj.transform.localScale);
        // The object returned is not the asset that Resources.Load gives for the same path.
        Assert.NotSame(Resources.Load("UI/Prompt"), obj);
        Assert.Null(LoadResources.GetResourceObject(string.Empty, parent.transform));
    }
}
