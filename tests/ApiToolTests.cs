/*
 * Drives the API tool's SHOP and MANUFACTURE tabs through its OnGUI controls on the shared
 * signed-up client, then checks the inventory and lucci that one make leaves behind.
 */
using System;
using System.Linq;
using MVP;
using UnityEngine;
using Xunit;

[Collection("client")]
public class ApiToolTests
{
    /// <summary>A tap on the first button or grid cell that the tool draws whose text passes the test, once it is drawn.</summary>
    static void Press(APIView tool, Func<string, bool> text)
    {
        // Waits for the control first, as Drawn only reflects the tool's last OnGUI pass; the list
        // is read again afterwards so that the index matches that pass.
        Assert.True(ClientFixture.RunUntil(() => GUIControls.Drawn(tool).Any(control => control.kind != "label" && text(control.text))));
        var drawn = GUIControls.Drawn(tool).ToList();
        GUIControls.Click(tool, drawn.FindIndex(control => control.kind != "label" && text(control.text)));
        // One frame lets the tap take effect before the next press looks for its control.
        Engine.Frame(1f / 60f);
    }

    /// <summary>
    /// Sums over every record of the item, so counts split across records add up; zero if the
    /// player holds none.
    /// </summary>
    static int Held(int itemId) =>
        ModelManager.Instance.InventoryRecords.Values.Where(item => item.item_id == itemId).Sum(item => item.item_count.Value);

    [Fact]
    public void TheToolsManufactureTabMakesAnItemFromItsMaterials()
    {
        ClientFixture.SignUp();
        var lucci = ModelManager.Instance.UserStatusRecord.lucci;
        var confirmer = NetworkManager.Instance.RetryConfirmer;
        // The tool as its scene holds it, beside the lobby.
        var tool = new GameObject("APIView").AddComponent<APIView>();

        long bought = lucci.Value + 1000;
        Press(tool, text => text == "SHOP");
        Press(tool, text => text == "1000 Lucci");
        Assert.True(ClientFixture.RunUntil(() => lucci.Value == bought));
        int stones = Held(10001), ore = Held(10002), helmets = Held(20000021);
        Press(tool, text => text == "MANUFACTURE");
        Press(tool, text => text.StartsWith("Make Knight Helmet"));

        Assert.True(ClientFixture.RunUntil(() => Held(20000021) == helmets + 1));
        Assert.Equal(stones - 3, Held(10001));
        Assert.Equal(ore - 2, Held(10002));
        Assert.Equal(bought - 500, lucci.Value);
        UnityEngine.Object.Destroy(tool.gameObject);
        // Restores the confirmer read before the tool was made, for the tests that share the
        // client.
        NetworkManager.Instance.RetryConfirmer = confirmer;
    }
}
