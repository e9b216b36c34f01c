// Stand-in for the game's server: the tutorial. The user's tutorial step (PbUser.current_tutorial_id,
// 0 for a new account: the client's TUTORIAL_ACCOUNT_CREATED) is set by the step that the client
// reaches (cs_tutorial: sc_tutorial) and kept; a request with no step asks for the one kept. The
// item shop's step (TUTORIAL_AFTER_ITEMSHOP), whose purchase the tutorial makes in place of the
// shop's, gives the Needle that it points the player at. The steps' log (cs_tutorial_log) and the
// controller that the player chose (cs_controller: sc_controller) are written to the log.
using Fun;
using ixtaro;

namespace GameServer
{
    static class Tutorial
    {
        /// <summary>The client's TutorialStageId.TUTORIAL_AFTER_ITEMSHOP.</summary>
        const int AfterItemShop = 2;
        /// <summary>The first item of the story stage's item shop, the Needle.</summary>
        const int Needle = 3001;

        public static void Register()
        {
            Program.On<CSTutorial>(MessageType.cs_tutorial, OnTutorial);
            Program.On<CSTutorialLog>(MessageType.cs_tutorial_log, (request, message) =>
                Program.Log("{0}: tutorial log {1}", request.Session.Id, message.stage_id));
            Program.On<CSController>(MessageType.cs_controller, (request, message) =>
            {
                Program.Log("{0}: controller {1}", request.Session.Id, message.controller_type);
                request.Reply(MessageType.sc_controller, new SCController { controller_type = message.controller_type });
            });
        }

        static void OnTutorial(Request request, CSTutorial message)
        {
            User user = request.Session.User;
            var reply = new SCTutorial();
            if (message.tutorial_stageSpecified && message.tutorial_stage != user.TutorialId)
            {
                user.TutorialId = message.tutorial_stage;
                if (user.TutorialId == AfterItemShop)
                {
                    user.GrantItem(Needle, 1, 0);
                    reply.reward_item_id = Needle;
                }
            }
            reply.tutorial_stage = user.TutorialId;
            Program.Log("{0}: {1} at tutorial step {2}", request.Session.Id, user.LoginId, user.TutorialId);
            request.Reply(MessageType.sc_tutorial, reply);
        }
    }
}
