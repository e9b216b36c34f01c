using System.Linq;
using Galnetix;
using MVP;
using UnityEngine;
using Xunit;

[Collection("client")]
public class RankingTests
{
    const string Rank = ClientFixture.ModalRoot + "RankPresenter(Clone)/";

    [Fact]
    public void TheLobbyRankingShowsThePlayerAmongFriendsAndAmongAllPlayers()
    {
        ClientFixture.SignUp();
        var models = ModelManager.Instance;

        Assert.True(ClientFixture.RunUntil(() => models.PlatformFriendsLadderPointRankListRecord.Any(entry => entry.nickname == ClientFixture.Nickname)));
        ClientFixture.Press(Rank + "expandButton");
        ClientFixture.Press(Rank + "lookupToggleGroup/rankingLookupAllToggle");

        var global = models.EntireLadderRankingListRecord.Select(entry => entry.nickname).OrderBy(name => name);
        Assert.True(ClientFixture.RunUntil(() => Object.FindObjectsOfType<RankEntityPresenter>().Where(row => row.gameObject.activeInHierarchy)
            .Select(row => row.gameNickname.text).OrderBy(name => name).SequenceEqual(global)));
        var me = models.EntireLadderRankingListRecord.Single(entry => entry.nickname == ClientFixture.Nickname);
        Assert.Equal(me.rank, models.PVPMyGlobalMatchRank.Value);
        ClientFixture.Press(Rank + "lookupToggleGroup/rankingLookupFriendToggle");
        ClientFixture.Press(Rank + "foldButton");
        var ranking = Object.FindObjectOfType<RankPresenter>();
        Assert.True(ClientFixture.RunUntil(() => ranking.IsControllerable.Value));
    }
}
