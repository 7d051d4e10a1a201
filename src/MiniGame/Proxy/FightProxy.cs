/*
 * A singleton proxy for fight data. Subscribers attach through AddRefreshEvent. Update ignores its
 * JSON argument and calls each subscriber with ProxyID.FIGHT.
 */
using LitJson;
using MiniGame.FrameWork;

namespace MiniGame.Proxy
{
	public class FightProxy : IProxy
	{
		public FightProxy()
		{
			Init();
		}

        /// <summary>
        /// The static initializer runs the constructor, and with it Init, once.
        /// </summary>
        private static readonly FightProxy _instance = new FightProxy();
		public static FightProxy Instance{get{return _instance;}}

		private HttpRefreshData _refreshEvent = null;

        private void Init()
        {

        }

		public void Update(JsonData data)
		{
			if (null != _refreshEvent)
			{
				_refreshEvent(ProxyID.FIGHT);
			}
		}

		public void AddRefreshEvent(HttpRefreshData func)
		{
			_refreshEvent += func;
		}
		
		public void RemoveRefreshEvent(HttpRefreshData func)
		{
			_refreshEvent -= func;
		}
	}
}
