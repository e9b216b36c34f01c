/*
 * A player's profile snapshot: identity, levels, star count, current and highest league, hat, wing
 * and bubble ids, last stage and character.
 */
namespace protocolib {
  public class UserProfileRecord {
      public string openid;
      public string nickname;
      public string profile_url;
      public int level;
      public int vip_level;
      public int star_count;
      public int current_league;
      public int highest_league;
      public int hat_id;
      public int wing_id;
      public int bubble_id;
      public int last_stage_id;
      public int char_index;
      public int char_level;
      public int char_enhanced_level;
  }

}
