using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif
using System.Text.RegularExpressions;
using UniRx;
using System.Runtime.InteropServices;

using ProtoBuf;
using protocolib;


namespace MVP
{
	public class NetworkCheats : Singleton<NetworkCheats>
	{
		// 아마존 ec2호스트에게 API 요청을 보내기 위해 기존 호스트 IP의 포트번호를 바꾸어 놓는 상수
		public const UInt16 ADMIN_API_PORT = 8014;

		public ModelManager Models;
		public readonly Dictionary<string, string> JSON_CONTENT_TYPE = new Dictionary<string,string>() { { "Content-Type", "Application/json"} };

		public NetworkCheats() : base() {
			Models = ModelManager.Instance;
		}
		
		/// <summary>
		/// 아이템추가
		/// </summary>
		/// <param name="login_id"></param>
		/// <param name="item_id"></param>
		/// <param name="item_count"></param>
		/// <returns></returns>
		public IObservable<GameCheatItemAddAck> AddItemCheat(string login_id, int item_id, int item_count)
		{
			throw new System.AccessViolationException();
		}
		
		/// <summary>
		/// 세션드랍...근데 필요가 없을 것 같음. 파괴적인 명령이기 때문
		/// </summary>
		/// <param name="sessionId"></param>
		/// <returns></returns>
		public IObservable<string> DropSession(string sessionId)
		{
			throw new System.AccessViolationException();
		}

        public IObservable<string> TutorialReset(string loginId)
        {
			string url = "http://" + NetworkManager.Instance.host + ":" +ADMIN_API_PORT+"/v1/test/user/"+loginId+"/tutorial/reset/";
            Debug.Log("Posting url for cheating : " + url);
			byte[] data = System.Text.Encoding.UTF8.GetBytes("{}");
			return ObservableWWW.Post(url, data, JSON_CONTENT_TYPE).Do(ack => 
			{
                UITutorial.Instance.m_tutorialID = UITutorial.TutorialStageId.NONE;
                Debug.Log(ack);
			}).First();

        }

		public IObservable<string> InvenClear(string loginId)
        {
            throw new System.AccessViolationException();
        }
		/// <summary>
		/// 사용자 제거, 파괴적인 명령이고 사용할 가능성이 없어보임...
		/// </summary>
		/// <param name="loginId"></param>
		/// <returns></returns>

		public IObservable<string> DeleteUser(string loginId)
		{
			throw new System.AccessViolationException();
		}

		/// <summary>
		/// 리텐션 초기화
		/// </summary>
		/// <param name="loginId"></param>
		/// <returns></returns>
		public IObservable<string> ResetRetention(string loginId)
		{
			throw new System.AccessViolationException();
		}
		
		/// <summary>
		/// 데일리미션 완료
		/// </summary>
		/// <param name="loginId"></param>
		/// <returns></returns>
		public IObservable<string> CompleteActiveDailyMission(string loginId)
		{
			throw new System.AccessViolationException();
		}
		
		/// <summary>
		/// 메일 보내기
		/// </summary>
		/// <param name="receiver_login_id"></param>
		/// <param name="item_id"></param>
		/// <param name="item_count"></param>
		/// <returns></returns>
		public IObservable<string> AddMail(string receiver_login_id, string sendFromNickname, int item_id, int item_count, int class_id, DateTime date)
		{
			var regex = new Regex("^[0-9a-zA-Z-_]*$");
			if (string.IsNullOrEmpty(receiver_login_id) || !regex.IsMatch(receiver_login_id))
			{
				throw new System.ArgumentException("receiver_login_id(" + receiver_login_id + ")");
			}
			throw new System.AccessViolationException();
		}

		
		/// <summary>
		/// 미션포인트 설정
		/// </summary>
		/// <param name="loginId"></param>
		/// <param name="pointAmount"></param>
		/// <returns></returns>
		public IObservable<string> SetMissionPoint(string loginId, int pointAmount)
		{
			throw new System.AccessViolationException();
		}
		
		/// <summary>
		/// 매치 평가 === 강종(매치아웃)...
		/// </summary>
		/// <returns></returns>
		public IObservable<string> EvacuateMatches()
		{
			throw new System.AccessViolationException();
		}
		
		/// <summary>
		/// 공지 보냄 
		/// </summary>
		/// <returns></returns>
		public IObservable<string> SendNotice(UInt32 _UTCTimestamp, Int32 messageTime, Int32 repeatTime, string[] messageArray)
		{
			throw new System.AccessViolationException();
		}
	}

}
