/*
 * Plain open-stage time and id, mapped into ReactiveHiddenStageInfoModel.
 */
using ixtaro;
using MVP;
using System;
using UniRx;

namespace protocolib {
    public class HiddenStageInfoModel : MVP.Model {
        public DateTime openStageTime;
        public int openStageID;
    }
}
