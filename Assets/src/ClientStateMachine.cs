/*
 * Tracks which single client request is outstanding, using one shared Stateless state machine.
 * From Idle, each request trigger moves the machine to its matching busy state. That request's
 * response, its error, or a MessageError returns it to Idle. While busy, the other request
 * triggers are not permitted, so callers should check Can before calling Fire.
 */
using Stateless;

/// <summary>
/// 客户端状态机
/// </summary>
public class ClientStateMachine
{
    public enum State : int
    {
        Init,
        Idle,
        UsingItem,
        BuyingItem,
		SellingItem,
		ListingOpponents,
		LoadingOpponentData,
		LoadingFight,
		CreatingCharacter,
		RequestMissionReward,
    };
	
	/// <summary>
	/// Each request has a Req, Rsp and Err trigger; None, Login and Logout are configured in no
	/// state, so Can returns false for them.
	/// </summary>
	public enum Trigger : int
	{
		None,
		MessageError,
		Login,
		Logout,
		UseItemReq,
		UseItemRsp,
		UseItemErr,
		BuyItemReq,
		BuyItemRsp,
		BuyItemErr,
		SellItemReq,
		SellItemRsp,
		SellItemErr,
		ListOpponentsReq,
		ListOpponentsRsp,
		ListOpponentsErr,
		OpponentDataReq,
		OpponentDataRsp,
		OpponentDataErr,
	};

    private StateMachine<State, Trigger> m_sm;

    /// <summary>
    /// Created eagerly when the class is first used; the private constructor builds and configures
    /// the machine, so Instance is ready with no extra setup.
    /// </summary>
    private static ClientStateMachine s_instance = new ClientStateMachine();
    public static ClientStateMachine Instance
    {
        get
        {
            return s_instance;
        }
    }
	
	public State CurrentState
    {
        get { return m_sm.State; }
    }
	
	private ClientStateMachine()
	{
		// 初始化
		Init();
	}
    
	// 初始化状态机
    private void Init()
    {
        // The machine starts in Idle, not in State.Init.
        m_sm = new StateMachine<State, Trigger>(State.Idle);

        // A MessageError arriving with no request outstanding is ignored: the state stays Idle and
        // Fire does not throw.
        m_sm.Configure(State.Idle).Ignore(Trigger.MessageError)
		                          .Permit(Trigger.UseItemReq, State.UsingItem)
								  .Permit(Trigger.BuyItemReq, State.BuyingItem)
		                          .Permit(Trigger.ListOpponentsReq, State.ListingOpponents)
		                          .Permit(Trigger.OpponentDataReq, State.LoadingOpponentData)
								  .Permit(Trigger.SellItemReq, State.SellingItem);
		
		// While UsingItem, only its own results or MessageError are permitted; for example,
		// BuyItemReq is refused here until UseItemRsp returns the machine to Idle.
		m_sm.Configure(State.UsingItem).Permit(Trigger.MessageError, State.Idle)
		                               .Permit(Trigger.UseItemErr, State.Idle)
									   .Permit(Trigger.UseItemRsp, State.Idle);
		
		m_sm.Configure(State.BuyingItem).Permit(Trigger.MessageError, State.Idle)
		                                .Permit(Trigger.BuyItemErr, State.Idle)
										.Permit(Trigger.BuyItemRsp, State.Idle);
		
		m_sm.Configure(State.SellingItem).Permit(Trigger.MessageError, State.Idle)
		                                 .Permit(Trigger.SellItemErr, State.Idle)
		                                 .Permit(Trigger.SellItemRsp, State.Idle);
		
		m_sm.Configure(State.ListingOpponents).Permit(Trigger.MessageError, State.Idle)
		                                      .Permit(Trigger.ListOpponentsErr, State.Idle)
		                                      .Permit(Trigger.ListOpponentsRsp, State.Idle);
		
		m_sm.Configure(State.LoadingOpponentData).Permit(Trigger.MessageError, State.Idle)
		                                         .Permit(Trigger.OpponentDataErr, State.Idle)
		                                         .Permit(Trigger.OpponentDataRsp, State.Idle);
		
		// CreatingCharacter can be left only through MessageError.
		m_sm.Configure(State.CreatingCharacter).Permit(Trigger.MessageError, State.Idle);
    }
	
	// 状态判断
    public bool Can(Trigger trigger)
    {
        // CanFire also returns true for an ignored trigger, such as MessageError in Idle.
        return m_sm.CanFire(trigger);
    }
    
	// 状态触发
	public void Fire(Trigger trigger)
    {
		// Stateless throws InvalidOperationException if the trigger is neither permitted nor
		// ignored in the current state.
		m_sm.Fire(trigger);
    }
}
