/*
 * Connects a SIMPL program to an HTTP service on TCP port 80 at the address in IPADDR, using the
 * socket handlers to pass JSON in both directions. Pushing CONNECT opens the client socket and
 * releasing it closes it, and every socket status change is copied to the STATUS analog output.
 * Each change on MODULESTX$ is sent as the body of one HTTP POST. Each receive event is parsed on
 * its own: if the received text holds "p_cmd", the p_targetId span is rebuilt onto MODULESRX$ and
 * the cmd, status and msg values are traced. RX$ and the socket buffer are cleared every time, so
 * nothing carries over between receive events.
 */
using System;
using Crestron.SimplSharp;
using Crestron.Logos.SplusObjects;
using Crestron.Logos.SplusLibrary;


namespace UserModule_EVVIZA
{
    public class UserModuleClass_EVVIZA : SplusObject
    {
        static CCriticalSection g_criticalSection = new CCriticalSection();
        /// <summary>
        /// Signal indices within each kind of signal. CONNECT, MODULESTX$ and STATUS can all be 0
        /// because they belong to different lists, while the analog and serial outputs are numbered
        /// together, so MODULESRX$ is 1.
        /// </summary>
        const uint CONNECT__DigitalInput__ = 0;
        const uint MODULESTX__DOLLAR____AnalogSerialInput__ = 0;
        const uint STATUS__AnalogSerialOutput__ = 0;
        const uint MODULESRX__DOLLAR____AnalogSerialOutput__ = 1;
        const uint IPADDR__Parameter__ = 10;
        DigitalInput CONNECT;
        StringInput MODULESTX__DOLLAR__;
        AnalogOutput STATUS;
        StringOutput MODULESRX__DOLLAR__;
        StringParameter IPADDR;
        ushort SEMAPHORE;
        ushort AUTHEN;
        ushort BUSY;
        /// <summary>
        /// Scratch positions written by SEARCH on every call. They are fields, not locals, so each
        /// call overwrites the previous call's values.
        /// </summary>
        ushort P1;
        ushort P2;
        CrestronString STEMP1;
        CrestronString STEMP2;
        CrestronString STRSPLIT1__DOLLAR__;
        CrestronString STRSPLIT2__DOLLAR__;
        CrestronString RX__DOLLAR__;
        CrestronString TX__DOLLAR__;
        CrestronString SESSIONID;
        CrestronString SEARCH__DOLLAR__;
        CrestronString CMD__DOLLAR__;
        CrestronString STATUS__DOLLAR__;
        CrestronString MSG__DOLLAR__;
        CrestronString SEND__DOLLAR__;
        SplusNVRAM _SplusNVRAM;
        /// <summary>
        /// Returns the text between the first S1 in SOURCE and the next S2 after it, or "-" if
        /// either is missing. Find is 1-based, so P1 is the first character after S1. For example,
        /// with SOURCE = "p_cmd":"on" and S1 = "p_cmd":" (9 characters), Find gives 1 and P1 = 10.
        /// S2 = " is then found at 12, and Mid(SOURCE, 10, 2) returns on. If S2 directly follows
        /// S1, P2 equals P1 and the result is an empty string, not "-".
        /// </summary>
        private CrestronString SEARCH (  SplusExecutionContext __context__, CrestronString S1 , CrestronString S2 , CrestronString SOURCE ) 
            { 
            
            __context__.SourceCodeLine = 130;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt (Functions.Find( S1 , SOURCE ) > 0))  ) ) 
                { 
                __context__.SourceCodeLine = 132;
                P1 = (ushort) (Functions.Find( S1 , SOURCE ) + Functions.Length( S1 )) ; 
                __context__.SourceCodeLine = 134;
                // The search for S2 starts at P1, so an S2 that also appears inside S1 or before
                // it is skipped.
                if ( Functions.TestForTrue  ( ( Functions.BoolToInt (Functions.Find( S2 , SOURCE, (int)P1 ) > 0))  ) ) 
                    { 
                    __context__.SourceCodeLine = 136;
                    P2 = (ushort) (Functions.Find( S2 , SOURCE, (int)P1 )) ; 
                    __context__.SourceCodeLine = 137;
                    return Functions.Mid ( SOURCE, (int)( P1 ) , (int)( (P2 - P1) ) ) ; 
                    } 
                
                else 
                    {
                    __context__.SourceCodeLine = 141;
                    return "-" ; 
                    }
                
                } 
            
            else 
                {
                __context__.SourceCodeLine = 146;
                return "-" ; 
                }
            
            }
            
        object CONNECT_OnPush_0 ( Object __EventInfo__ )
        
            { 
            SignalEventArgs __args__ = ( SignalEventArgs ) __EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode( __args__ );
                __context__.SourceCodeLine = 154;
                // Opens the client to the host named by the IPADDR parameter on port 80. Reply
                // bytes then arrive through TCP_OnSocketReceive_4.
                Functions.SocketConnectClient ( TCP , IPADDR , (ushort)( 80 ) , (ushort)( 1 ) ) ; 
                
            }
            catch ( System.Exception __e__ ) { ObjectCatchHandler(__e__); }
            finally { ObjectFinallyHandler( __args__ ); }
            return this;
            
        }
        
    object CONNECT_OnRelease_1 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs __args__ = ( SignalEventArgs ) __EventInfo__;
        try
        {
            SplusExecutionContext __context__ = SplusThreadStartCode( __args__ );
            __context__.SourceCodeLine = 159;
            Functions.SocketDisconnectClient ( TCP ) ; 
            
        }
        catch ( System.Exception __e__ ) { ObjectCatchHandler(__e__); }
        finally { ObjectFinallyHandler( __args__ ); }
        return this;
        
    }
    
object TCP_OnSocketStatus_2 ( Object __Info__ )
{
    SocketEventInfo __args__ = ( SocketEventInfo ) __Info__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode( __args__ );
        __context__.SourceCodeLine = 164;
        // Passes the numeric socket status code through unchanged, so the analog value follows
        // each connect, disconnect or failure the socket reports.
        STATUS  .Value = (ushort) (__args__.SocketStatus) ; 
        
    }
    catch ( System.Exception __e__ ) { ObjectCatchHandler(__e__); }
    finally { ObjectFinallyHandler( __args__ ); }
    return this;
    
}

object MODULESTX__DOLLAR___OnChange_3 ( Object __EventInfo__ )
{
    SignalEventArgs __args__ = ( SignalEventArgs ) __EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode( __args__ );
        __context__.SourceCodeLine = 169;
        // Copies the input first, so the length in the header and the body that is sent both come
        // from the same snapshot.
        STEMP1  .UpdateValue ( MODULESTX__DOLLAR__  ) ; 
        __context__.SourceCodeLine = 172;
        // The condition 0 > 0 is false, so this trace is skipped. The same holds for the other 0 >
        // 0 checks below.
        if ( Functions.TestForTrue  ( ( Functions.BoolToInt (0 > 0))  ) ) 
            { 
            __context__.SourceCodeLine = 173;
            Trace( "From modules({0:d})={1}", (short)(Functions.Length( STEMP1 )), STEMP1 ) ; 
            } 
        
        __context__.SourceCodeLine = 175;
        // Builds the whole request in TX$: the request line, then Host set from IPADDR, then
        // content-length set from the body length, then the JSON accept and content-type headers,
        // then a blank line, then the body. The {1:d} slot receives Length(STEMP1), and that value
        // fits a short because STEMP1 holds at most 3000 characters.
        MakeString ( TX__DOLLAR__ , "POST /mnc/secure_api.php HTTP/1.1\u000D\u000AHOST: {0}\u000D\u000Acontent-length:{1:d}\u000D\u000Aaccept: application/json\u000D\u000Acontent-type: application/json\u000D\u000A\u000D\u000A{2}", IPADDR , (short)Functions.Length( STEMP1 ), STEMP1) ; 
        __context__.SourceCodeLine = 178;
        // Sends on whatever connection exists. Nothing here checks STATUS first, so CONNECT must
        // already have been pushed for the request to reach the host.
        Functions.SocketSend ( TCP , TX__DOLLAR__ ) ; 
        __context__.SourceCodeLine = 180;
        if ( Functions.TestForTrue  ( ( Functions.BoolToInt (0 > 0))  ) ) 
            { 
            __context__.SourceCodeLine = 181;
            Trace( "SocketTx$({0:d})={1}", (short)(Functions.Length( TX__DOLLAR__ )), TX__DOLLAR__ ) ; 
            } 
        
        
    }
    catch ( System.Exception __e__ ) { ObjectCatchHandler(__e__); }
    finally { ObjectFinallyHandler( __args__ ); }
    return this;
    
}

object TCP_OnSocketReceive_4 ( Object __Info__ )
{
    SocketEventInfo __args__ = ( SocketEventInfo ) __Info__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode( __args__ );
        __context__.SourceCodeLine = 187;
        // Copies the socket buffer before clearing it, so the code below parses RX$ while the
        // buffer is free to take new data. The 2000-byte socket buffer always fits in the
        // 3000-character RX$.
        RX__DOLLAR__  .UpdateValue ( TCP.SocketRxBuf  ) ; 
        __context__.SourceCodeLine = 188;
        if ( Functions.TestForTrue  ( ( Functions.BoolToInt (0 > 0))  ) ) 
            { 
            __context__.SourceCodeLine = 189;
            Trace( "Rx={0}", TCP.SocketRxBuf ) ; 
            } 
        
        __context__.SourceCodeLine = 190;
        Functions.ClearBuffer ( TCP.SocketRxBuf ) ; 
        __context__.SourceCodeLine = 192;
        // Find returns the position of "p_cmd", or 0, so any text containing that key counts as a
        // reply to forward.
        if ( Functions.TestForTrue  ( ( Functions.Find( "p_cmd" , RX__DOLLAR__ ))  ) ) 
            { 
            __context__.SourceCodeLine = 195;
            // Takes the text after the first {"p_targetId" up to, but not including, the next ]}.
            SEND__DOLLAR__  .UpdateValue ( SEARCH (  __context__ , "{\"p_targetId\"", "]}", RX__DOLLAR__ )  ) ; 
            __context__.SourceCodeLine = 196;
            // Puts back the prefix and suffix that SEARCH removed; the doubled braces are literal
            // braces in the format. For example, {"p_targetId":[1,2]} gives SEND$ = :[1,2 and the
            // output is {"p_targetId":[1,2]}. If either marker is absent, SEND$ is "-" and the
            // output becomes {"p_targetId"-]}.
            MakeString ( MODULESRX__DOLLAR__ , "{{\"p_targetId\"{0}]}}", SEND__DOLLAR__ ) ; 
            __context__.SourceCodeLine = 198;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt (0 > 0))  ) ) 
                { 
                __context__.SourceCodeLine = 199;
                Trace( "Response to modules = {{\"p_targetId\"{0}]}}", SEND__DOLLAR__ ) ; 
                } 
            
            __context__.SourceCodeLine = 202;
            // Each of these three values is the quoted string after its key, or "-" when the key
            // or its closing quote is missing.
            CMD__DOLLAR__  .UpdateValue ( SEARCH (  __context__ , "\"p_cmd\":\"", "\"", RX__DOLLAR__ )  ) ; 
            __context__.SourceCodeLine = 203;
            STATUS__DOLLAR__  .UpdateValue ( SEARCH (  __context__ , "\"p_rspStatus\":\"", "\"", RX__DOLLAR__ )  ) ; 
            __context__.SourceCodeLine = 204;
            MSG__DOLLAR__  .UpdateValue ( SEARCH (  __context__ , "\"p_msg\":\"", "\"", RX__DOLLAR__ )  ) ; 
            __context__.SourceCodeLine = 206;
            // The condition 1 > 0 is true, so this trace runs on every reply that contains p_cmd.
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt (1 > 0))  ) ) 
                { 
                __context__.SourceCodeLine = 207;
                Trace( "PROCESSOR cmd: {0}, status: {1}, msg: {2}", CMD__DOLLAR__ , STATUS__DOLLAR__ , MSG__DOLLAR__ ) ; 
                } 
            
            } 
        
        __context__.SourceCodeLine = 209;
        // Empties RX$ so the next receive event starts from only its own bytes.
        Functions.ClearBuffer ( RX__DOLLAR__ ) ; 
        
    }
    catch ( System.Exception __e__ ) { ObjectCatchHandler(__e__); }
    finally { ObjectFinallyHandler( __args__ ); }
    return this;
    
}

/// <summary>
/// Creates every string and the socket before any input or parameter objects, and adds the event
/// handlers last. By the time any handler can run, all the fields it uses already exist.
/// </summary>
public override void LogosSplusInitialize()
{
    SocketInfo __socketinfo__ = new SocketInfo( 1, this );
    InitialParametersClass.ResolveHostName = __socketinfo__.ResolveHostName;
    _SplusNVRAM = new SplusNVRAM( this );
    // These strings hold at most 3000 characters. Commands from the 5000-character input, and
    // replies larger than these limits, must fit here to be handled whole. TX$ holds 3500, so
    // the HTTP headers fit beside a full 3000-character body.
    STEMP1  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 3000, this );
    STEMP2  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 3000, this );
    STRSPLIT1__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 3000, this );
    STRSPLIT2__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 3000, this );
    RX__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 3000, this );
    TX__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 3500, this );
    SESSIONID  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 10, this );
    SEARCH__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 30, this );
    CMD__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 30, this );
    STATUS__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 30, this );
    MSG__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 3000, this );
    SEND__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 3000, this );
    // The socket receive buffer holds 2000 bytes. Every receive event hands over at most this
    // much, and this buffer is what RX$ copies.
    TCP = new SplusTcpClient( 2000, this );
    
    CONNECT = new DigitalInput( CONNECT__DigitalInput__, this );
    m_DigitalInputList.Add( CONNECT__DigitalInput__, CONNECT );
    
    STATUS = new AnalogOutput( STATUS__AnalogSerialOutput__, this );
    m_AnalogOutputList.Add( STATUS__AnalogSerialOutput__, STATUS );
    
    MODULESTX__DOLLAR__ = new StringInput( MODULESTX__DOLLAR____AnalogSerialInput__, 5000, this );
    m_StringInputList.Add( MODULESTX__DOLLAR____AnalogSerialInput__, MODULESTX__DOLLAR__ );
    
    MODULESRX__DOLLAR__ = new StringOutput( MODULESRX__DOLLAR____AnalogSerialOutput__, this );
    m_StringOutputList.Add( MODULESRX__DOLLAR____AnalogSerialOutput__, MODULESRX__DOLLAR__ );
    
    IPADDR = new StringParameter( IPADDR__Parameter__, this );
    m_ParameterList.Add( IPADDR__Parameter__, IPADDR );
    
    
    CONNECT.OnDigitalPush.Add( new InputChangeHandlerWrapper( CONNECT_OnPush_0, false ) );
    CONNECT.OnDigitalRelease.Add( new InputChangeHandlerWrapper( CONNECT_OnRelease_1, false ) );
    TCP.OnSocketStatus.Add( new SocketHandlerWrapper( TCP_OnSocketStatus_2, false ) );
    MODULESTX__DOLLAR__.OnSerialChange.Add( new InputChangeHandlerWrapper( MODULESTX__DOLLAR___OnChange_3, true ) );
    TCP.OnSocketReceive.Add( new SocketHandlerWrapper( TCP_OnSocketReceive_4, true ) );
    
    // SplusNVRAM declares no members, so no values are kept in non-volatile memory.
    _SplusNVRAM.PopulateCustomAttributeList( true );
    
    NVRAM = _SplusNVRAM;
    
}
public override void LogosSimplSharpInitialize()
{
    
    
}

public UserModuleClass_EVVIZA ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
/// <summary>
/// Returns 1 for null and 0 otherwise, as an integer result in the style the other helpers here
/// use.
/// </summary>
public int IsNull(object obj){return (obj == null) ? 1 : 0;}


SplusTcpClient TCP;

/// <summary>
/// A structure that holds no members. It is attached as the module's NVRAM.
/// </summary>
[SplusStructAttribute(-1, true, false)]
public class SplusNVRAM : SplusStructureBase
{

    public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
    
    
};
/// <summary>
/// Exposes the event's Reset, Set and Wait results as 1 or 0 instead of bool.
/// </summary>
public class __CEvent__ : CEvent
{
    public __CEvent__() {}
    public void Close() { base.Close(); }
    public int Reset() { return base.Reset() ? 1 : 0; }
    public int Set() { return base.Set() ? 1 : 0; }
    public int Wait( int timeOutInMs ) { return base.Wait( timeOutInMs ) ? 1 : 0; }
}
/// <summary>
/// Exposes the mutex wait result as 1 or 0, matching the integer style of __CEvent__.
/// </summary>
public class __CMutex__ : CMutex
{
    public __CMutex__() {}
    public void Close() { base.Close(); }
    public void ReleaseMutex() { base.ReleaseMutex(); }
    public int WaitForMutex()
    { return base.WaitForMutex() ? 1 : 0; }
}
}
}
