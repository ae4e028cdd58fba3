namespace GameData
{
    /// <summary>
    /// Holds what one reward popup needs; RewardData.RewardPopupDataList stores these and Init
    /// clears that list.
    /// </summary>
    public class RewardPopupData
    {
        #region Constructor
        /// <summary>
        /// 보상 팝업 UI 생성을 위한 데이터 생성자
        /// </summary>
        /// <param name="popupType_">팝업 타입</param>
        /// <param name="rewardType_">받은 보상 타입</param>
        /// <param name="message_">받은 보상 메시지</param>
        public RewardPopupData(int popupType_, string rewardType_, string message_)
        {
            popupType = popupType_;
            rewardType = rewardType_;
            message = message_;
        }
        #endregion

        #region Public variables
        public int popupType;
        public string rewardType;
        public string message;
        #endregion
    }
}
