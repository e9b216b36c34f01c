using System;

using ixtaro;
using Galnetix;
using LitJson;
using UniLinq;

namespace protocolib {
  /// <summary>
  /// HTTP GETで取得できるMailRecord
  /// </summary>
  public class HttpMailRecord {
    public long mail_id;
    public string from;
    /// <summary>
    /// Kept as a DateTime; MailRecord's HttpMailRecord constructor turns this field and expire_date
    /// into timestamps with ToTimestamp.
    /// </summary>
    public DateTime date;
    public DateTime expire_date;
    public int item_id;
    public int item_count;
    public MailBoxType boxType;
    public MailType mailType;
  }
}
