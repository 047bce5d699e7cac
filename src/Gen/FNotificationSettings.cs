/*
 * Eight notification switches serialized as a flat run of booleans in ordinal name order.
 */
namespace Gen {

    /// <summary>
    /// Every field is a Boolean, so the stream gives no type check. An order mismatch between
    /// reading and writing would transpose settings rather than fail.
    /// </summary>
    [System.Serializable]
    public class FNotificationSettings : DALRITRO.Serializer.FObject {
        public System.Boolean sympathyNotificationEnabled;
        public System.Boolean mutualSympathyNotificationEnabled;
        public System.Boolean pushAuctionBetChangedEnabled;
        public System.Boolean pushAuctionWinEnabled;
        public System.Boolean pushChallengeFinishEnabled;
        public System.Boolean pushChallengeWinEnabled;
        public System.Boolean pushPrivateTowerRegularPaymentEnabled;
        public System.Boolean pushChatMessageEnabled;
        public FNotificationSettings() {

        }

        /// <summary>
        /// sympathyNotificationEnabled is declared first but read last, eighth of eight, because
        /// 's' sorts after 'm' and 'p'. mutualSympathyNotificationEnabled comes first.
        /// </summary>
        public void ReadExternal(DALRITRO.Serializer.FInputStream stream) {
            this.mutualSympathyNotificationEnabled = stream.ReadBoolean();
            this.pushAuctionBetChangedEnabled = stream.ReadBoolean();
            this.pushAuctionWinEnabled = stream.ReadBoolean();
            this.pushChallengeFinishEnabled = stream.ReadBoolean();
            this.pushChallengeWinEnabled = stream.ReadBoolean();
            this.pushChatMessageEnabled = stream.ReadBoolean();
            this.pushPrivateTowerRegularPaymentEnabled = stream.ReadBoolean();
            this.sympathyNotificationEnabled = stream.ReadBoolean();
        } //ReadExternal

        public void WriteExternal(DALRITRO.Serializer.FOutputStream stream) {
            stream.WriteBoolean(this.mutualSympathyNotificationEnabled);
            stream.WriteBoolean(this.pushAuctionBetChangedEnabled);
            stream.WriteBoolean(this.pushAuctionWinEnabled);
            stream.WriteBoolean(this.pushChallengeFinishEnabled);
            stream.WriteBoolean(this.pushChallengeWinEnabled);
            stream.WriteBoolean(this.pushChatMessageEnabled);
            stream.WriteBoolean(this.pushPrivateTowerRegularPaymentEnabled);
            stream.WriteBoolean(this.sympathyNotificationEnabled);
        } //WriteExternal

    } //FNotificationSettings

}
