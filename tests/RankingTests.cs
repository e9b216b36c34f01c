/*
 * Checks the lobby ranking panel, with its friend and global lookups, and the platform friends'
 * ladder across QQ sign-ins. The second test changes WGPlatform.PlayerAccount between sign-ins so
 * that two accounts sign in as Eve and Fay. It then restores the account and signs in as the
 * default guest again.
 */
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

        // The newly signed-up player appears in their own friends' ladder.
        Assert.True(ClientFixture.RunUntil(() => models.PlatformFriendsLadderPointRankListRecord.Any(entry => entry.nickname == ClientFixture.Nickname)));
        ClientFixture.Press(Rank + "expandButton");
        ClientFixture.Press(Rank + "lookupToggleGroup/rankingLookupAllToggle");

        // The query is deferred, so each SequenceEqual call re-reads the record. Sorting both
        // sides compares the names regardless of the order the rows show them in.
        var global = models.EntireLadderRankingListRecord.Select(entry => entry.nickname).OrderBy(name => name);
        // Rows that are not active in the hierarchy are left out.
        Assert.True(ClientFixture.RunUntil(() => Object.FindObjectsOfType<RankEntityPresenter>().Where(row => row.gameObject.activeInHierarchy)
            .Select(row => row.gameNickname.text).OrderBy(name => name).SequenceEqual(global)));
        // Single throws if the player is listed zero times or more than once.
        var me = models.EntireLadderRankingListRecord.Single(entry => entry.nickname == ClientFixture.Nickname);
        Assert.Equal(me.rank, models.PVPMyGlobalMatchRank.Value);
        ClientFixture.Press(Rank + "lookupToggleGroup/rankingLookupFriendToggle");
        ClientFixture.Press(Rank + "foldButton");
        var ranking = Object.FindObjectOfType<RankPresenter>();
        // The test ends only once the folded panel takes input again.
        Assert.True(ClientFixture.RunUntil(() => ranking.IsControllerable.Value));
    }

    /// <summary>The friends' ranking of a QQ player: the other players who signed in with QQ ("tester" as Eve, "rival" as Fay).</summary>
    [Fact]
    public void TwoPlayersOfOnePlatformSeeEachOtherAmongFriends()
    {
        ClientFixture.SignUp();
        var platform = Msdk.WGPlatform.Instance;
        // The account is saved so it can be restored before Eve signs in again.
        string tester = platform.PlayerAccount;
        System.Func<string, bool> ranked = nickname => ModelManager.Instance.PlatformFriendsLadderPointRankListRecord.Any(entry => entry.nickname == nickname);

        ClientFixture.SignInAgain("qqStartButton", "Eve");
        platform.PlayerAccount = "rival";
        ClientFixture.SignInAgain("qqStartButton", "Fay");
        // Fay's friends' ladder holds Eve, and below Eve's holds Fay.
        Assert.True(ClientFixture.RunUntil(() => ranked("Eve")));
        platform.PlayerAccount = tester;
        ClientFixture.SignInAgain("qqStartButton", "Eve");
        Assert.True(ClientFixture.RunUntil(() => ranked("Fay")));
        // The guest player is not among the QQ players' friends.
        Assert.False(ranked(ClientFixture.Nickname));
        ClientFixture.SignInAgain("guestStartButton", ClientFixture.Nickname);
    }
}
