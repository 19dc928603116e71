using elbeRo.EventSystems;
using elbeRo.Singleton;
using CYVATRA.Events;
using UnityEngine;

namespace CYVATRA.Show
{
	/// <summary>
	/// The show's audience. Its satisfaction, from 0 to 100, decides the stars and the success of
	/// a level (GameSettings.GetStarsBySatisfaction, success at 50). Every change is announced
	/// with an AudienceEvent.
	/// </summary>
	[AddComponentMenu("CYVATRA/Show/Audience")]
	public sealed class Audience : MonoBehaviourSingleton<Audience>
	{
		public const int MaxSatisfaction = 100;

		[SerializeField]
		private int satisfaction;

		/// <summary>
		/// Values are clamped to 0..100.
		/// </summary>
		public int Satisfaction
		{
			get { return satisfaction; }
			set
			{
				int clamped = Mathf.Clamp(value, 0, MaxSatisfaction);
				if (clamped == satisfaction)
				{
					return;
				}

				AudienceEventType type = clamped > satisfaction ? AudienceEventType.SatisfactionIncreased : AudienceEventType.SatisfactionDecreased;
				satisfaction = clamped;
				SendAudienceEvent(type);
			}
		}

		/// <summary>
		/// The audience belongs to its scene, so a new arena brings a fresh one.
		/// </summary>
		protected override bool DoNotDestroyOnLoad
		{
			get { return false; }
		}

		protected override void OnAwake()
		{
			base.OnAwake();
			SendAudienceEvent(AudienceEventType.Initialized);
		}

		private void SendAudienceEvent(AudienceEventType type)
		{
			EventSystem.Instance.SendEvent<AudienceEvent>((@event) =>
			{
				@event.Type = type;
			});
		}
	}
}
