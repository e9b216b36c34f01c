/*
 * A PbMail subclass that adds DateTime copies of the date and expiry, plus box and mail types. One
 * constructor takes a PbMail and converts its timestamps with FromUtcTimestamp. The other takes an
 * HttpMailRecord and converts its DateTimes with ToTimestamp, so both forms are filled either way.
 */
using System;

using UniRx;

using Galnetix;
using ixtaro;

namespace protocolib {
  public class MailRecord : PbMail {
		public DateTime dt_date;
		public DateTime dt_expire_date;
		public ixtaro.MailBoxType boxType;
		public ixtaro.MailType mailType;

		public MailRecord (PbMail i_mail, ixtaro.MailBoxType i_box_type, ixtaro.MailType i_mail_type)
		{
			// A null mail throws ArgumentNullException before any field is set.
			if (i_mail == null) {
				throw new ArgumentNullException ("i_mail");
			}

			this.date = i_mail.date;
			this.expire_date = i_mail.expire_date;
			this.dt_date = i_mail.date.FromUtcTimestamp();
			this.dt_expire_date = i_mail.expire_date.FromUtcTimestamp();
			this.from = i_mail.from;
			this.item_count = i_mail.item_count;
			this.item_countSpecified = i_mail.item_countSpecified;
			this.item_id = i_mail.item_id;
			this.item_idSpecified = i_mail.item_idSpecified;
			this.mail_id = i_mail.mail_id;
			this.boxType = i_box_type;
			this.mailType = i_mail_type;
		}
    public MailRecord(HttpMailRecord i_mail, ixtaro.MailBoxType i_box_type, ixtaro.MailType i_mail_type) {
      if (i_mail == null) {
        throw new ArgumentNullException ("i_mail");
      }

      this.date = i_mail.date.ToTimestamp();
      this.expire_date = i_mail.expire_date.ToTimestamp();
      this.dt_date = i_mail.date;
      this.dt_expire_date = i_mail.expire_date;
      this.from = i_mail.from;
      this.item_count = i_mail.item_count;
      // An HTTP mail carries no specified flags, so item count and item id are always marked as
      // specified.
      this.item_countSpecified = true;
      this.item_id = i_mail.item_id;
      this.item_idSpecified = true;
      this.mail_id = i_mail.mail_id;
      this.boxType = i_box_type;
      this.mailType = i_mail_type;
    }
	}
}
