/*
 * Defines the configuration update, a country-code list update and the FCountryCode entry that
 * list holds. Each class reads and writes itself field by field. A subclass of FBaseItemUpdate
 * writes its base part first, then its own fields in ordinal order of their names, which is not
 * the order they are declared in. ReadExternal and WriteExternal in each class mirror each other,
 * so the stream stays aligned only while both name the same fields, in the same order, through the
 * same kind of call.
 */
namespace Gen {

    /// <summary>
    /// A flat set of settings with no logic of its own; what each value means is decided by the
    /// code that reads it. Every field keeps its language default (0, false or null) until
    /// ReadExternal assigns it.
    /// </summary>
    [System.Serializable]
    public class FConfigUpdate : FBaseItemUpdate {
        public System.Int32 minAge;
        public System.Int32 maxAge;
        /// <summary>
        /// This is one of four Int64 fields here, with changeVisibilityCooldown,
        /// notificationTimeBeforeRegularPayment and betStepOnClient. Changing any of them to Int32
        /// changes the wire layout, not just the range, so the read and write calls must change
        /// with it.
        /// </summary>
        public System.Int64 mapUpdateInterval;
        public System.Int32 maxCommentLength;
        public System.Int32 maxAboutUserTextLength;
        public System.Int32 gpsLocationStaling;
        public System.Int32 usersMapAggregationDistanceMeters;
        public System.String mapServerHost;
        public System.Int32 clientAsyncTimeout;
        public System.Int32 maxImageSize;
        public System.Int32 previewSize;
        public System.Int32 thumbnailSize;
        public System.Int32 publicationsPageSize;
        public System.Int32 publicationTextBeforeMoreLength;
        /// <summary>
        /// The two publicationScreen fields are the only doubles and go through
        /// ReadDouble/WriteDouble, while openGraphImageAspectRatio is a single-precision float that
        /// uses ReadFloat/WriteFloat.
        /// </summary>
        public System.Double publicationScreenPreloadScreens;
        public System.Double publicationScreenHideScreens;
        public System.Int32 openGraphTitleMaxLength;
        public System.Int32 openGraphDescriptionMaxLength;
        public System.Int32 openGraphDomainMaxLength;
        public System.Single openGraphImageAspectRatio;
        public System.Int32 privateAuctionMinInitialBet;
        public System.Int32 privateAuctionMaxInitialBet;
        public System.Int32 privateAuctionMinBetStep;
        public System.Int32 privateAuctionMaxBetStep;
        public System.Int32 privateAuctionMinDurationDays;
        public System.Int32 minDurationOfQuizInPrivateTowerDays;
        public System.Int32 maxQuizLengthInPrivateTower;
        public System.Int64 notificationTimeBeforeRegularPayment;
        public System.Int64 betStepOnClient;
        public System.Int32 svnRevision;
        public System.Boolean devMode;
        public System.Int32 publicationMaxTextLength;
        public System.Int32 storyMaxTextLength;
        public System.Int32 cdnVersion;
        public System.String cdnUrl;
        public System.Int32 maxSizeOfChatName;
        public System.Int64 changeVisibilityCooldown;
        public System.Int32 towerVisibilityRange;
        public System.Int32 userVisibilityRange;
        public System.String serverId;
        public System.String version;
        public System.String facebookLoginRequestTemplate;
        public System.String facebookPermissions;
        public System.Int32 privateTowerMoveRadiusMeters;
        public System.Boolean sympathyEnabled;
        public System.Int32 commentsUnderPublicationCount;
        /// <summary>
        /// The public parameterless constructor does nothing, so an instance built here holds only
        /// default values until it is read from a stream.
        /// </summary>
        public FConfigUpdate() {

        }

        /// <summary>
        /// Reads the base part first, then all 46 own fields in ordinal name order, starting with
        /// betStepOnClient and ending with version. This must match WriteExternal call for call: if
        /// one side skips or reorders a field, every later value is read from the wrong position.
        /// </summary>
        public override void ReadExternal(DALRITRO.Serializer.FInputStream stream) {
            base.ReadExternal(stream);
            this.betStepOnClient = stream.ReadInt64();
            // All six string fields in this class use the UTF string call and not the
            // dynamic-object path used by several other messages. The writer uses WriteUtfString
            // for the same six fields.
            this.cdnUrl = stream.ReadUtfString();
            this.cdnVersion = stream.ReadInt32();
            this.changeVisibilityCooldown = stream.ReadInt64();
            this.clientAsyncTimeout = stream.ReadInt32();
            this.commentsUnderPublicationCount = stream.ReadInt32();
            this.devMode = stream.ReadBoolean();
            this.facebookLoginRequestTemplate = stream.ReadUtfString();
            this.facebookPermissions = stream.ReadUtfString();
            this.gpsLocationStaling = stream.ReadInt32();
            this.mapServerHost = stream.ReadUtfString();
            this.mapUpdateInterval = stream.ReadInt64();
            this.maxAboutUserTextLength = stream.ReadInt32();
            this.maxAge = stream.ReadInt32();
            this.maxCommentLength = stream.ReadInt32();
            this.maxImageSize = stream.ReadInt32();
            this.maxQuizLengthInPrivateTower = stream.ReadInt32();
            this.maxSizeOfChatName = stream.ReadInt32();
            this.minAge = stream.ReadInt32();
            this.minDurationOfQuizInPrivateTowerDays = stream.ReadInt32();
            this.notificationTimeBeforeRegularPayment = stream.ReadInt64();
            this.openGraphDescriptionMaxLength = stream.ReadInt32();
            this.openGraphDomainMaxLength = stream.ReadInt32();
            // This is a float read paired with WriteFloat. Switching only one side to double would
            // shift every field after it.
            this.openGraphImageAspectRatio = stream.ReadFloat();
            this.openGraphTitleMaxLength = stream.ReadInt32();
            this.previewSize = stream.ReadInt32();
            this.privateAuctionMaxBetStep = stream.ReadInt32();
            this.privateAuctionMaxInitialBet = stream.ReadInt32();
            this.privateAuctionMinBetStep = stream.ReadInt32();
            this.privateAuctionMinDurationDays = stream.ReadInt32();
            this.privateAuctionMinInitialBet = stream.ReadInt32();
            this.privateTowerMoveRadiusMeters = stream.ReadInt32();
            this.publicationMaxTextLength = stream.ReadInt32();
            this.publicationScreenHideScreens = stream.ReadDouble();
            this.publicationScreenPreloadScreens = stream.ReadDouble();
            // Ordinal order puts publicationTextBeforeMoreLength before publicationsPageSize
            // because uppercase 'T' sorts before lowercase 's'. The same rule puts
            // userVisibilityRange before usersMapAggregationDistanceMeters further down.
            this.publicationTextBeforeMoreLength = stream.ReadInt32();
            this.publicationsPageSize = stream.ReadInt32();
            this.serverId = stream.ReadUtfString();
            this.storyMaxTextLength = stream.ReadInt32();
            this.svnRevision = stream.ReadInt32();
            this.sympathyEnabled = stream.ReadBoolean();
            this.thumbnailSize = stream.ReadInt32();
            this.towerVisibilityRange = stream.ReadInt32();
            this.userVisibilityRange = stream.ReadInt32();
            this.usersMapAggregationDistanceMeters = stream.ReadInt32();
            this.version = stream.ReadUtfString();
        } //ReadExternal

        /// <summary>
        /// Mirrors ReadExternal: the base part comes first, then the same ordinal field order with
        /// the same kind of call for each field.
        /// </summary>
        public override void WriteExternal(DALRITRO.Serializer.FOutputStream stream) {
            // The base fields have to come first so that the base call in ReadExternal finds them
            // at the start of the stream.
            base.WriteExternal(stream);
            stream.WriteInt64(this.betStepOnClient);
            stream.WriteUtfString(this.cdnUrl);
            stream.WriteInt32(this.cdnVersion);
            stream.WriteInt64(this.changeVisibilityCooldown);
            stream.WriteInt32(this.clientAsyncTimeout);
            stream.WriteInt32(this.commentsUnderPublicationCount);
            stream.WriteBoolean(this.devMode);
            stream.WriteUtfString(this.facebookLoginRequestTemplate);
            stream.WriteUtfString(this.facebookPermissions);
            stream.WriteInt32(this.gpsLocationStaling);
            stream.WriteUtfString(this.mapServerHost);
            stream.WriteInt64(this.mapUpdateInterval);
            stream.WriteInt32(this.maxAboutUserTextLength);
            stream.WriteInt32(this.maxAge);
            stream.WriteInt32(this.maxCommentLength);
            stream.WriteInt32(this.maxImageSize);
            stream.WriteInt32(this.maxQuizLengthInPrivateTower);
            stream.WriteInt32(this.maxSizeOfChatName);
            stream.WriteInt32(this.minAge);
            stream.WriteInt32(this.minDurationOfQuizInPrivateTowerDays);
            stream.WriteInt64(this.notificationTimeBeforeRegularPayment);
            stream.WriteInt32(this.openGraphDescriptionMaxLength);
            stream.WriteInt32(this.openGraphDomainMaxLength);
            stream.WriteFloat(this.openGraphImageAspectRatio);
            stream.WriteInt32(this.openGraphTitleMaxLength);
            stream.WriteInt32(this.previewSize);
            stream.WriteInt32(this.privateAuctionMaxBetStep);
            stream.WriteInt32(this.privateAuctionMaxInitialBet);
            stream.WriteInt32(this.privateAuctionMinBetStep);
            stream.WriteInt32(this.privateAuctionMinDurationDays);
            stream.WriteInt32(this.privateAuctionMinInitialBet);
            stream.WriteInt32(this.privateTowerMoveRadiusMeters);
            stream.WriteInt32(this.publicationMaxTextLength);
            stream.WriteDouble(this.publicationScreenHideScreens);
            stream.WriteDouble(this.publicationScreenPreloadScreens);
            stream.WriteInt32(this.publicationTextBeforeMoreLength);
            stream.WriteInt32(this.publicationsPageSize);
            stream.WriteUtfString(this.serverId);
            stream.WriteInt32(this.storyMaxTextLength);
            stream.WriteInt32(this.svnRevision);
            stream.WriteBoolean(this.sympathyEnabled);
            stream.WriteInt32(this.thumbnailSize);
            stream.WriteInt32(this.towerVisibilityRange);
            stream.WriteInt32(this.userVisibilityRange);
            stream.WriteInt32(this.usersMapAggregationDistanceMeters);
            stream.WriteUtfString(this.version);
        } //WriteExternal

    } //FConfigUpdate

    /// <summary>
    /// One country entry, carried as an element of the list in FCountryCodesUpdate. It derives from
    /// FObject directly, so no base part comes before its fields.
    /// </summary>
    [System.Serializable]
    public class FCountryCode : DALRITRO.Serializer.FObject {
        public System.String countryShortName;
        public System.String country;
        public System.String code;
        public FCountryCode() {

        }

        /// <summary>
        /// code is read as a UTF string, while country and countryShortName come back through the
        /// dynamic-object path and are cast to string. A cast like that throws InvalidCastException
        /// if the stream yields an object of another type at that point.
        /// </summary>
        public void ReadExternal(DALRITRO.Serializer.FInputStream stream) {
            this.code = stream.ReadUtfString();
            this.country = (System.String) stream.ReadDynamicObject();
            this.countryShortName = (System.String) stream.ReadDynamicObject();
        } //ReadExternal

        /// <summary>
        /// The order is code, country, countryShortName, the same as ReadExternal. The dynamic
        /// writes here pair with the ReadDynamicObject casts there.
        /// </summary>
        public void WriteExternal(DALRITRO.Serializer.FOutputStream stream) {
            stream.WriteUtfString(this.code);
            stream.WriteDynamicObject(this.country);
            stream.WriteDynamicObject(this.countryShortName);
        } //WriteExternal

    } //FCountryCode

    /// <summary>
    /// Wraps the whole country-code list in an item update, with the base part written before the
    /// list.
    /// </summary>
    [System.Serializable]
    public class FCountryCodesUpdate : FBaseItemUpdate {
        public System.Collections.Generic.List<FCountryCode> codes;
        public FCountryCodesUpdate() {

        }

        public override void ReadExternal(DALRITRO.Serializer.FInputStream stream) {
            base.ReadExternal(stream);
            // Reads the list as a static list of FCountryCode. The true flag must stay equal to
            // the one WriteExternal passes to WriteStaticCollection.
            this.codes = stream.ReadStaticList<FCountryCode>(true);
        } //ReadExternal

        public override void WriteExternal(DALRITRO.Serializer.FOutputStream stream) {
            base.WriteExternal(stream);
            stream.WriteStaticCollection(this.codes, true);
        } //WriteExternal

    } //FCountryCodesUpdate

}
