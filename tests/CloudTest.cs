/*
 * Follows the first cloud: it starts under the Clouds parent left of centre and moves right, and
 * within 30 seconds it compares equal to null while other clouds still exist.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CloudTest : Play
{
    [Fact]
    public void CloudsDriftRightAndVanishOffScreen()
    {
        Wait(F);
        GameObject cloud = Engine.Components.OfType<CloudMove>().First().gameObject;
        Assert.Equal("Clouds", cloud.transform.parent.gameObject.name);
        float x = cloud.transform.position.x;
        Assert.InRange(x, -3.61f, -3.19f);
        Wait(2f);
        Assert.True(cloud.transform.position.x > x);
        Wait(30f);
        Assert.True(cloud == null);
        Assert.NotEmpty(Engine.Components.OfType<CloudMove>());
    }
}
