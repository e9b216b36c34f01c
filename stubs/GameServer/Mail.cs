// Stand-in for the game's server: the mailbox. Answers the mail list (cs_mail_list:
// sc_mail_list) and receiving mails (cs_mail_receive: sc_mail_receive). Each user's mails are kept
// in its state; a new user finds welcome mails with an item each in its system box, and login tells
// the count (Login.cs); a mail sent to a user later (Mailbox.Send) is told to its client by its
// count (sc_mail_notify). Receiving a mail gives its item to the user and removes the mail.
using System;
using System.Collections.Generic;
using Fun;
using ixtaro;

namespace GameServer
{
    class Mail
    {
        public long Id;
        public MailBoxType Box;
        public MailType Type;
        public string From;
        public long Date;
        public long ExpireDate;
        public int ItemId;
        public int ItemCount;
        public int ClassId;

        public PbMail ToPb()
        {
            return new PbMail { mail_id = Id, from = From, date = Date, expire_date = ExpireDate, item_id = ItemId, item_count = ItemCount };
        }
    }

    partial class User
    {
        /// <summary>
        /// The welcome mails from the system, kept for 30 days: 5 Magic Stones (item 10001), and
        /// Marid's puzzle pieces (item 4003), the 30 that obtain the character.
        /// </summary>
        public readonly List<Mail> Mails = new List<Mail> {
            new Mail {
                Id = 1, Box = MailBoxType.MBT_SYSTEM, Type = MailType.MT_ETC, From = "Galnetix",
                Date = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                ExpireDate = DateTimeOffset.UtcNow.AddDays(30).ToUnixTimeSeconds(),
                ItemId = 10001, ItemCount = 5, ClassId = 1,
            },
            new Mail {
                Id = 2, Box = MailBoxType.MBT_SYSTEM, Type = MailType.MT_ETC, From = "Galnetix",
                Date = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                ExpireDate = DateTimeOffset.UtcNow.AddDays(30).ToUnixTimeSeconds(),
                ItemId = 4003, ItemCount = 30,
            },
        };
        public long NextMailId = 3;
        /// <summary>The request that logged the user in, whose link carries what is pushed to the user; null while it is not logged in.</summary>
        [System.Text.Json.Serialization.JsonIgnore]
        public Request Online;

        /// <summary>
        /// Gives the user an item: the currencies, puzzle pieces, consumables and buffs are counts of
        /// the user's (Items.cs), any other item is stacked on the user's item of that id or added as
        /// a new one. Returns the entry that tells the client of it, as it applies it: a count by the
        /// count given, an item by its state now.
        /// </summary>
        public PbItem GrantItem(int itemId, int count, int classId)
        {
            switch (itemId)
            {
                case 1001: Lucci += count; break;
                case 1002: Cash += count; break;
                case 1003: FriendCoin += count; break;
                case 1101: Clover += count; break;
                default:
                    if (itemId > 4000 && itemId <= 4000 + Puzzles.Length)
                    {
                        Puzzles[itemId - 4001] += count;
                        break;
                    }
                    if (GameServer.Items.IsCounter(itemId))
                    {
                        Counters[itemId] = CounterOf(itemId) + count;
                        break;
                    }
                    Item item = Items.Find(held => held.Id == itemId);
                    if (item == null)
                        Items.Add(item = new Item { Id = itemId, Idx = NextItemIdx++, Level = 1, ClassId = classId });
                    item.Count += count;
                    return item.ToPb();
            }
            return new PbItem { item_id = itemId, item_count = count, class_id = classId };
        }
    }

    static class Mailbox
    {
        public const int ECMAILBOXPARTIALLYRECEIVED = -9000;
        public const int ECMAILBOXNOMAIL = -9001;

        public static void Register()
        {
            Program.On<CSMailList>(MessageType.cs_mail_list, OnMailList);
            Program.On<CSMailReceive>(MessageType.cs_mail_receive, OnMailReceive);
        }

        /// <summary>
        /// Puts a mail of an item in the user's box, kept for 30 days, and tells the user's client, when it is logged
        /// in, the count of its mails (sc_mail_notify).
        /// </summary>
        public static Mail Send(User user, MailBoxType box, MailType type, string from, int itemId, int itemCount)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            var mail = new Mail {
                Id = user.NextMailId++, Box = box, Type = type, From = from,
                Date = now, ExpireDate = DateTimeOffset.UtcNow.AddDays(30).ToUnixTimeSeconds(),
                ItemId = itemId, ItemCount = itemCount, ClassId = Masters.ClassOf(itemId),
            };
            user.Mails.Add(mail);
            Ladder.Send(user, MessageType.sc_mail_notify, new SCMailNotification { now_ts = now, mail_count = user.Mails.Count });
            return mail;
        }

        static bool InBox(Mail mail, MailBoxType box)
        {
            return box == MailBoxType.MBT_ALL || mail.Box == box;
        }

        /// <summary>The user's mails of the box and kind asked for, the user's own mails apart.</summary>
        static void OnMailList(Request request, CSMailList message)
        {
            User user = request.Session.User;
            var reply = new SCMailList { result = Result.OK };
            foreach (Mail mail in user.Mails)
            {
                if (!InBox(mail, message.mailbox_type) || (message.mail_type != MailType.MT_ALL && mail.Type != message.mail_type))
                    continue;
                (mail.Box == MailBoxType.MBT_USER ? reply.user_mails : reply.system_mails).Add(mail.ToPb());
            }
            request.Reply(MessageType.sc_mail_list, reply);
        }

        /// <summary>
        /// Receives the mails asked for that are in the box: their items go to the user and the
        /// mails go away. When none of them is there the answer is ECMAILBOXNOMAIL; when only some
        /// are, ECMAILBOXPARTIALLYRECEIVED with those that were received.
        /// </summary>
        static void OnMailReceive(Request request, CSMailReceive message)
        {
            User user = request.Session.User;
            var reply = new SCMailReceive();
            foreach (long id in message.mail_id_list)
            {
                Mail mail = user.Mails.Find(held => held.Id == id && InBox(held, message.mailbox_type));
                if (mail == null)
                    continue;
                user.Mails.Remove(mail);
                reply.mail_list.Add(new SCMailReceive.MailContent {
                    mail_id = mail.Id,
                    item = new PbItem { item_id = mail.ItemId, item_count = mail.ItemCount, class_id = mail.ClassId },
                });
                reply.inventory_update.Add(user.GrantItem(mail.ItemId, mail.ItemCount, mail.ClassId));
            }
            if (reply.mail_list.Count == 0)
                reply.result = ECMAILBOXNOMAIL;
            else if (reply.mail_list.Count < message.mail_id_list.Count)
                reply.result = ECMAILBOXPARTIALLYRECEIVED;
            request.Reply(MessageType.sc_mail_receive, reply);
        }
    }
}
