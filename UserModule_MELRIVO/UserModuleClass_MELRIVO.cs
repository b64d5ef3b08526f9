/*
 * Turns control-system signals into JSON requests and routes the JSON replies back. A REBOOT push,
 * or text arriving on COMTX$ or IRTX$, is built into a request in TEMPTX$ carrying the target id,
 * user name, password and a port entry, and TOPROCESSOR sends it on TX$. Replies on RX$ are cut at
 * each "]}" and kept only when they name this module's target id and port. SEARCH then pulls
 * rspStatus and msg out of each kept reply, and msg from serial replies goes to COMRX$.
 * FunctionMain builds the target, port and match strings at startup, and every handler reads them.
 */
using System;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;
using Crestron.SimplSharp;
using UserModule_MELRIVO;

namespace UserModule_MELRIVO
{
    /// <summary>
    /// All module state lives in fields shared by every event handler, so each handler reads and
    /// writes the same TEMPTX$, HEXDATA$, P1 and P2.
    /// </summary>
    public class UserModuleClass_MELRIVO : SplusObject
    {
        static CCriticalSection g_criticalSection = new CCriticalSection();
        [SplusStruct(-1, true, false)]
        public class SplusNVRAM : SplusStructureBase
        {

            public SplusNVRAM(SplusObject __caller__)
                : base(__caller__)
            {
            }
        }

        SplusNVRAM _SplusNVRAM = null;

        /// <summary>
        /// Digital inputs, serial inputs, serial outputs and parameters each have their own index
        /// range, which is why REBOOT, COMTX$ and COMRX$ can all use 0. Parameters are numbered
        /// from 10.
        /// </summary>
        private const uint REBOOT__DigitalInput__ = 0;
        private const uint COMTX__DOLLAR____AnalogSerialInput__ = 0;
        private const uint IRTX__DOLLAR____AnalogSerialInput__ = 1;
        private const uint RX__DOLLAR____AnalogSerialInput__ = 2;
        private const uint COMRX__DOLLAR____AnalogSerialOutput__ = 0;
        private const uint TX__DOLLAR____AnalogSerialOutput__ = 1;
        private const uint TARGET_ID__Parameter__ = 10;
        private const uint MNC_USERNAME__Parameter__ = 11;
        private const uint MNC_PASSWORD__Parameter__ = 12;
        private const uint PORTID__Parameter__ = 13;
        private const uint DEVICETYPE__Parameter__ = 14;
        private const uint ACK__Parameter__ = 15;
        private const uint FEEDBACK__Parameter__ = 16;
            
        DigitalInput REBOOT;
                
                BufferInput COMTX__DOLLAR__;
                BufferInput IRTX__DOLLAR__;
                BufferInput RX__DOLLAR__;
        StringOutput COMRX__DOLLAR__;
        StringOutput TX__DOLLAR__;
        
        UShortParameter TARGET_ID;
        StringParameter MNC_USERNAME;
        StringParameter MNC_PASSWORD;
        UShortParameter PORTID;
        UShortParameter DEVICETYPE;
        UShortParameter ACK;
        UShortParameter FEEDBACK;
        ushort I = 0;
        ushort LENTEMP = 0;
        /// <summary>
        /// P1 and P2 are fields, not locals. SEARCH overwrites them on every call, so they hold the
        /// positions of its most recent match.
        /// </summary>
        ushort P1 = 0;
        ushort P2 = 0;
        /// <summary>
        /// TEMPTX$ holds one outgoing JSON request. A handler fills it with MakeString, and
        /// TOPROCESSOR then sends and empties it.
        /// </summary>
        CrestronString TEMPTX__DOLLAR__;
        /// <summary>
        /// TEMPRX$ holds one reply taken from RX$. After a match it holds only the part from the
        /// target id onward.
        /// </summary>
        CrestronString TEMPRX__DOLLAR__;
        /// <summary>
        /// TARGET$ and PORTTEMP$ are used to filter replies. PORT$ is the port entry placed inside
        /// p_data of every request. FunctionMain sets all three once.
        /// </summary>
        CrestronString TARGET__DOLLAR__;
        CrestronString SEARCH__DOLLAR__;
        /// <summary>
        /// STATUS$ and MSG$ keep the last rspStatus and msg read from a matching reply. Nothing
        /// clears them between replies, so a reply naming none of the three commands leaves the
        /// previous values in place.
        /// </summary>
        CrestronString STATUS__DOLLAR__;
        CrestronString MSG__DOLLAR__;
        CrestronString PORT__DOLLAR__;
        CrestronString PORTTEMP__DOLLAR__;
        /// <summary>
        /// HEXDATA$ is a copy of the data to send, taken from COMTX$ or IRTX$, and is checked
        /// against the 390-character limit before a request is built.
        /// </summary>
        CrestronString HEXDATA__DOLLAR__;
        /// <summary>
        /// TEMPTX$ is put out on TX$ and then emptied, so the next request starts from an empty
        /// buffer. Callers must build TEMPTX$ before calling this.
        /// </summary>
        private void TOPROCESSOR ( SplusExecutionContext __context__ ) 
            { 
            
            __context__.SourceCodeLine = 163;
            MakeString ( TX__DOLLAR__ , "{0}", TEMPTX__DOLLAR__ ) ; 
            __context__.SourceCodeLine = 165;
            TEMPTX__DOLLAR__  .UpdateValue ( ""  ) ; 
            
            }
            
        /// <summary>
        /// SEARCH returns the text between the first S1 in SOURCE and the next S2 after it, or "-"
        /// if either is absent. For example, with SOURCE "rspStatus":"ok" and S1 "rspStatus":" (13
        /// characters) found at 1, P1 = 14. The closing quote is found at 16, so Mid(SOURCE, 14, 2)
        /// gives ok.
        /// </summary>
        private CrestronString SEARCH ( SplusExecutionContext __context__, CrestronString S1 , CrestronString S2 , CrestronString SOURCE ) 
            { 
            
            __context__.SourceCodeLine = 170;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( Functions.Find( S1 , SOURCE ) > 0))  ) ) 
                {
                __context__.SourceCodeLine = 172;
                // Find is 1-based, so P1 is the position just after S1, where the value starts.
                P1 = (ushort) ( (Functions.Find( S1 , SOURCE ) + Functions.Length( S1 )) ) ; 
                __context__.SourceCodeLine = 174;
                // The search for S2 starts at P1, so a quote inside S1 itself can't be taken as
                // the end of the value.
                if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( Functions.Find( S2 , SOURCE , P1 ) > 0))  ) ) 
                    {
                    __context__.SourceCodeLine = 176;
                    P2 = (ushort) ( Functions.Find( S2 , SOURCE , P1 ) ) ; 
                    __context__.SourceCodeLine = 177;
                    // Mid takes P2 - P1 characters starting at P1. If S2 directly follows S1, the
                    // result is empty, which is why the serial reply check tests MSG$ for both ""
                    // and "-".
                    return ( Functions.Mid( SOURCE , (int)( P1 ) , (int)( (P2 - P1) ) ) ) ; 
                    }
                
                else 
                    {
                    __context__.SourceCodeLine = 181;
                    // "-" marks a missing end marker, and the same value below marks a missing
                    // key. Callers compare the result against it.
                    return ( "-" ) ; 
                    }
                    
                }
            
            else 
                {
                __context__.SourceCodeLine = 186;
                return ( "-" ) ; 
                }
                
            }

        /// <summary>
        /// A rising edge on REBOOT builds a reboot_devices request whose p_data holds only this
        /// module's port entry, then sends it at once.
        /// </summary>
        object REBOOT_OnPush_0 ( Object __EventInfo__ )
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                
                
                __context__.SourceCodeLine = 198;
                // The doubled braces are literal braces in the format. For example, target 3 and
                // PORT$ "portOut":"2" give
                // {"p_targetId":3,"p_cmd":"reboot_devices",…,"p_data":[{"portOut":"2"}]}. PORT$ is
                // only set when DEVICETYPE is 1 or 2.
                MakeString ( TEMPTX__DOLLAR__ , "{{\"p_targetId\":{0:d},\"p_cmd\":\"reboot_devices\",\"p_userName\":\"{1}\",\"p_password\":\"{2}\",\"p_data\":[{{{3}}}]}}", (ushort)TARGET_ID.Value, MNC_USERNAME , MNC_PASSWORD , PORT__DOLLAR__ ) ; 
                __context__.SourceCodeLine = 201;
                TOPROCESSOR (  __context__  ) ; 
                
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __SignalEventArg__ ); }
            return this;
        }
        
    /// <summary>
    /// New text on COMTX$ is sent as a send_data_to_rs232 request. The request carries the port
    /// entry, the text as hexdata, and the ACK and FEEDBACK parameters.
    /// </summary>
    object COMTX__DOLLAR___OnChange_1 ( Object __EventInfo__ )
    {
        SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
        try
        {
            SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
            
                
                __context__.SourceCodeLine = 207;
                HEXDATA__DOLLAR__  .UpdateValue ( ""  ) ; 
                __context__.SourceCodeLine = 208;
                // The whole current buffer is copied, so text that built up in COMTX$ since the
                // last clear goes out as one request.
                HEXDATA__DOLLAR__  .UpdateValue ( COMTX__DOLLAR__  ) ; 
                __context__.SourceCodeLine = 210;
                // At most 390 characters are accepted. Together with the JSON wrapper, the request
                // has to fit the 1500-character TEMPTX$.
                if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( Functions.Length( HEXDATA__DOLLAR__ ) <= 390))  ) ) 
                    {
                    __context__.SourceCodeLine = 212;
                    // ACK is written with {5:d}, and FEEDBACK goes through ItoA, so both appear as
                    // bare numbers, not quoted strings.
                    MakeString ( TEMPTX__DOLLAR__ , "{{\"p_targetId\":{0:d},\"p_cmd\":\"send_data_to_rs232\",\"p_userName\":\"{1}\",\"p_password\":\"{2}\",\"p_data\":[{{{3},\"hexdata\":\"{4}\",\"ack\":{5:d},\"feedback\":{6}}}]}}", (ushort)TARGET_ID.Value, MNC_USERNAME , MNC_PASSWORD , PORT__DOLLAR__ , HEXDATA__DOLLAR__ , (ushort)ACK.Value, Functions.ItoA( (int)( FEEDBACK.Value ) ) ) ; 
                    __context__.SourceCodeLine = 215;
                    TOPROCESSOR (  __context__  ) ; 
                    } 
                
                else 
                    {
                    __context__.SourceCodeLine = 219;
                    // Oversized data is only traced with its length. Nothing is sent on TX$.
                    Trace( "comTx$ Error: maximum length is 390 characters, now {0:d}" , (ushort)( Functions.Length( HEXDATA__DOLLAR__ ) ) ) ; 
                    } 
                
                __context__.SourceCodeLine = 222;
                // The buffer is cleared on both paths, so oversized data is dropped rather than
                // kept for a later event.
                Functions.ClearBuffer ( COMTX__DOLLAR__ ) ; 
                
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( __SignalEventArg__ ); }
        return this;
    }
    
/// <summary>
/// New text on IRTX$ is sent as a send_data_to_ir request. It follows the same steps and
/// 390-character limit as the serial handler.
/// </summary>
object IRTX__DOLLAR___OnChange_2 ( Object __EventInfo__ )
{
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        
            
            __context__.SourceCodeLine = 228;
            HEXDATA__DOLLAR__  .UpdateValue ( ""  ) ; 
            __context__.SourceCodeLine = 229;
            HEXDATA__DOLLAR__  .UpdateValue ( IRTX__DOLLAR__  ) ; 
            __context__.SourceCodeLine = 231;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( Functions.Length( HEXDATA__DOLLAR__ ) <= 390))  ) ) 
                {
                __context__.SourceCodeLine = 233;
                // Unlike the serial request, p_data carries only the port entry and hexdata, with
                // no ack or feedback fields.
                MakeString ( TEMPTX__DOLLAR__ , "{{\"p_targetId\":{0:d},\"p_cmd\":\"send_data_to_ir\",\"p_userName\":\"{1}\",\"p_password\":\"{2}\",\"p_data\":[{{{3},\"hexdata\":\"{4}\"}}]}}", (ushort)TARGET_ID.Value, MNC_USERNAME , MNC_PASSWORD , PORT__DOLLAR__ , HEXDATA__DOLLAR__ ) ; 
                __context__.SourceCodeLine = 236;
                TOPROCESSOR (  __context__  ) ; 
                } 
            
            else 
                {
                __context__.SourceCodeLine = 240;
                Trace( "irTx$ Error: maximum length is 390 characters, now {0:d}" , (ushort)( Functions.Length( HEXDATA__DOLLAR__ ) ) ) ; 
                } 
            
            __context__.SourceCodeLine = 243;
            // The buffer is cleared whether the data was sent or rejected.
            Functions.ClearBuffer ( IRTX__DOLLAR__ ) ; 
            
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
}
    
/// <summary>
/// This handler consumes RX$ one reply at a time and updates STATUS$, MSG$ and COMRX$ from replies
/// addressed to this module's target and port.
/// </summary>
object RX__DOLLAR___OnChange_3 ( Object __EventInfo__ )
{
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        
            
            __context__.SourceCodeLine = 249;
            // The loop never exits. Each pass waits in Gather for the next complete reply, so one
            // running handler keeps reading every reply that arrives.
            while ( Functions.TestForTrue  ( ( 1)  ) ) 
                { 
                __context__.SourceCodeLine = 251;
                TEMPRX__DOLLAR__  .UpdateValue ( ""  ) ; 
                __context__.SourceCodeLine = 252;
                // Gather waits until "]}" is in RX$, then removes and returns everything up to and
                // including it. Text after the delimiter stays in the buffer for the next pass.
                TEMPRX__DOLLAR__  .UpdateValue ( Functions.Gather( "]}" , RX__DOLLAR__ )  ) ; 
                __context__.SourceCodeLine = 256;
                // A reply is used only if it holds both "p_targetId":<TARGET_ID> with its comma
                // and "port":"<PORTID>". Replies for other targets or ports are dropped. The port key
                // here is "port", not the "portOut"/"portIn" key used when sending.
                if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( Functions.TestForTrue( Functions.Find( TARGET__DOLLAR__ , TEMPRX__DOLLAR__ ) ) && Functions.TestForTrue( Functions.Find( PORTTEMP__DOLLAR__ , TEMPRX__DOLLAR__ ) )))  ) ) 
                    {
                    __context__.SourceCodeLine = 258;
                    // Right keeps the last Length − Find characters. For example, with the target
                    // found at 5 in a 100-character reply, the last 95 characters are kept, from
                    // position 6. The command-name and key searches below then only see text after
                    // the target id.
                    TEMPRX__DOLLAR__  .UpdateValue ( Functions.Right( TEMPRX__DOLLAR__ ,  (int) ( (Functions.Length( TEMPRX__DOLLAR__ ) - Functions.Find( TARGET__DOLLAR__ , TEMPRX__DOLLAR__ )) ) )  ) ; 
                    __context__.SourceCodeLine = 261;
                    // The command names are tested in a fixed order: reboot, then serial, then IR.
                    // Only the first match is handled, and a reply naming none of them changes
                    // nothing.
                    if ( Functions.TestForTrue  ( ( Functions.Find( "reboot_devices" , TEMPRX__DOLLAR__ ))  ) ) 
                        {
                        __context__.SourceCodeLine = 264;
                        // The msg search matches the value up to its next quote, so a message
                        // containing a quote is cut short there.
                        STATUS__DOLLAR__  .UpdateValue ( SEARCH (  __context__ , ( "\"rspStatus\":\"" ), ( "\"" ), TEMPRX__DOLLAR__)  ) ; 
                        __context__.SourceCodeLine = 265;
                        MSG__DOLLAR__  .UpdateValue ( SEARCH (  __context__ , ( "\"msg\":\"" ), ( "\"" ), TEMPRX__DOLLAR__)  ) ; 
                        } 
                    
                    else 
                        { 
                        __context__.SourceCodeLine = 274;
                        if ( Functions.TestForTrue  ( ( Functions.Find( "send_data_to_rs232" , TEMPRX__DOLLAR__ ))  ) ) 
                            {
                            __context__.SourceCodeLine = 277;
                            STATUS__DOLLAR__  .UpdateValue ( SEARCH (  __context__ , ( "\"rspStatus\":\"" ), ( "\"" ), TEMPRX__DOLLAR__)  ) ; 
                            __context__.SourceCodeLine = 278;
                            MSG__DOLLAR__  .UpdateValue ( SEARCH (  __context__ , ( "\"msg\":\"" ), ( "\"" ), TEMPRX__DOLLAR__)  ) ; 
                            __context__.SourceCodeLine = 281;
                            // Only serial replies are passed on to COMRX$. Reboot and IR replies
                            // only update STATUS$ and MSG$. A reply with no message ("-") sends nothing.
                            if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( MSG__DOLLAR__ != "" && MSG__DOLLAR__ != "-"))  ) ) 
                                {
                                __context__.SourceCodeLine = 282;
                                COMRX__DOLLAR__  .UpdateValue ( MSG__DOLLAR__  ) ; 
                                }
                            
                            } 
                        
                        else 
                            { 
                            __context__.SourceCodeLine = 291;
                            if ( Functions.TestForTrue  ( ( Functions.Find( "send_data_to_ir" , TEMPRX__DOLLAR__ ))  ) ) 
                                {
                                __context__.SourceCodeLine = 294;
                                STATUS__DOLLAR__  .UpdateValue ( SEARCH (  __context__ , ( "\"rspStatus\":\"" ), ( "\"" ), TEMPRX__DOLLAR__)  ) ; 
                                __context__.SourceCodeLine = 295;
                                MSG__DOLLAR__  .UpdateValue ( SEARCH (  __context__ , ( "\"msg\":\"" ), ( "\"" ), TEMPRX__DOLLAR__)  ) ; 
                                } 
                            
                            } 
                        
                        } 
                    
                    }
                
                __context__.SourceCodeLine = 249;
                } 
            
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
    }
    

    /// <summary>
    /// FunctionMain runs once at startup and builds, from the parameters, the match strings for
    /// replies and the port entry for requests.
    /// </summary>
    public override object FunctionMain (  object __obj__ ) 
        { 
        try
        {
            SplusExecutionContext __context__ = SplusFunctionMainStartCode();
            
            __context__.SourceCodeLine = 312;
            // Match strings built once at startup from the parameters. Example: TARGET_ID 3 and
            // PORTID 2 give "p_targetId":3, (the comma keeps it from matching target 30) and
            // "port":"2".
            MakeString ( TARGET__DOLLAR__ , "\"p_targetId\":{0:d},", (ushort)TARGET_ID.Value) ; 
            __context__.SourceCodeLine = 313;
            MakeString ( PORTTEMP__DOLLAR__ , "\"port\":\"{0:d}\"", (ushort)PORTID.Value) ; 
            __context__.SourceCodeLine = 315;
            // DEVICETYPE selects the port key: 1 gives "portOut", 2 gives "portIn". For example,
            // PORTID 2 with DEVICETYPE 1 gives "portOut":"2". Any other value leaves PORT$ unset.
            switch ( DEVICETYPE.Value )
            
                { 
                case 1 : 
                    
                    { 
                    __context__.SourceCodeLine = 317;
                    MakeString ( PORT__DOLLAR__ , "\"portOut\":\"{0:d}\"", (ushort)PORTID.Value) ; 
                    break ; 
                    } 
                    
                case 2 : 
                    
                    { 
                    __context__.SourceCodeLine = 318;
                    MakeString ( PORT__DOLLAR__ , "\"portIn\":\"{0:d}\"", (ushort)PORTID.Value) ; 
                    break ; 
                    } 
                    
            
            }
            
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( ); }
        return __obj__;
        }
        
    /// <summary>
    /// Initialization allocates the string fields with their capacities, registers every signal and
    /// parameter under its index, and attaches the event handlers.
    /// </summary>
    public override void LogosSplusInitialize()
    {
        _SplusNVRAM = new SplusNVRAM( this );
        
        // TEMPTX$ and HEXDATA$ have room for 1500 characters, enough for a full request built
        // around 390 characters of data. TARGET$, STATUS$ and MSG$ each have room for 30.
        TEMPTX__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingUTF8, 1500, this );
        TEMPRX__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingUTF8, 1500, this );
        TARGET__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingUTF8, 30, this );
        
        SEARCH__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingUTF8, 30, this );
        
        STATUS__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingUTF8, 30, this );
        
        MSG__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingUTF8, 30, this );
        
        PORT__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingUTF8, 20, this );
        
        PORTTEMP__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingUTF8, 20, this );
        
        HEXDATA__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingUTF8, 1500, this );
        
        REBOOT = new DigitalInput( REBOOT__DigitalInput__, this );
        m_DigitalInputList.Add( REBOOT__DigitalInput__, REBOOT );
        
        COMRX__DOLLAR__ = new StringOutput( COMRX__DOLLAR____AnalogSerialOutput__, this );
        m_StringOutputList.Add( COMRX__DOLLAR____AnalogSerialOutput__, COMRX__DOLLAR__ );
        TX__DOLLAR__ = new StringOutput( TX__DOLLAR____AnalogSerialOutput__, this );
        m_StringOutputList.Add( TX__DOLLAR____AnalogSerialOutput__, TX__DOLLAR__ );
        
        COMTX__DOLLAR__ = new BufferInput( COMTX__DOLLAR____AnalogSerialInput__, 1500, this );
        m_StringInputList.Add( COMTX__DOLLAR____AnalogSerialInput__, COMTX__DOLLAR__ );
        
        
        IRTX__DOLLAR__ = new BufferInput( IRTX__DOLLAR____AnalogSerialInput__, 1500, this );
        m_StringInputList.Add( IRTX__DOLLAR____AnalogSerialInput__, IRTX__DOLLAR__ );
        
        
        // RX$ buffers up to 5000 characters, so several replies can wait there while the receive
        // loop works through them one at a time.
        RX__DOLLAR__ = new BufferInput( RX__DOLLAR____AnalogSerialInput__, 5000, this );
        m_StringInputList.Add( RX__DOLLAR____AnalogSerialInput__, RX__DOLLAR__ );
        
        
        TARGET_ID = new UShortParameter( TARGET_ID__Parameter__, this );
        m_ParameterList.Add( TARGET_ID__Parameter__, TARGET_ID );
        
        PORTID = new UShortParameter( PORTID__Parameter__, this );
        m_ParameterList.Add( PORTID__Parameter__, PORTID );
        
        DEVICETYPE = new UShortParameter( DEVICETYPE__Parameter__, this );
        m_ParameterList.Add( DEVICETYPE__Parameter__, DEVICETYPE );
        
        ACK = new UShortParameter( ACK__Parameter__, this );
        m_ParameterList.Add( ACK__Parameter__, ACK );
        
        FEEDBACK = new UShortParameter( FEEDBACK__Parameter__, this );
        m_ParameterList.Add( FEEDBACK__Parameter__, FEEDBACK );
        
        MNC_USERNAME = new StringParameter( MNC_USERNAME__Parameter__, this );
        m_ParameterList.Add( MNC_USERNAME__Parameter__, MNC_USERNAME );
        
        MNC_PASSWORD = new StringParameter( MNC_PASSWORD__Parameter__, this );
        m_ParameterList.Add( MNC_PASSWORD__Parameter__, MNC_PASSWORD );
        
        
        // REBOOT reacts to a push only. The three serial inputs react to every change, and RX$ is
        // registered with a different flag from the others.
        REBOOT.OnDigitalPush.Add( new InputChangeHandlerWrapper( REBOOT_OnPush_0, false ) );
        COMTX__DOLLAR__.OnSerialChange.Add( new InputChangeHandlerWrapper( COMTX__DOLLAR___OnChange_1, false ) );
        IRTX__DOLLAR__.OnSerialChange.Add( new InputChangeHandlerWrapper( IRTX__DOLLAR___OnChange_2, false ) );
        RX__DOLLAR__.OnSerialChange.Add( new InputChangeHandlerWrapper( RX__DOLLAR___OnChange_3, true ) );
        
        _SplusNVRAM.PopulateCustomAttributeList( true );
        
        NVRAM = _SplusNVRAM;
        
    }
    
    public override void LogosSimplSharpInitialize()
    {
        
        
    }
    
    /// <summary>
    /// The constructor only passes the instance name, reference id and string encoding to the base
    /// class.
    /// </summary>
    public UserModuleClass_MELRIVO ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
    
    /// <summary>
    /// This wrapper exposes CEvent with results as 1 or 0 instead of booleans, so code expecting
    /// integer results can use it.
    /// </summary>
    public class __CEvent__ : CEvent
    {
        public __CEvent__() : base() {}
        public void Close() { base.Close(); }
        public int Reset() { return base.Reset() ? 1 : 0; }
        public int Set() { return base.Set() ? 1 : 0; }
        public int Wait( int timeOutInMs ) { return base.Wait( timeOutInMs ) ? 1 : 0; }
    }
    /// <summary>
    /// This wrapper exposes CMutex the same way: WaitForMutex returns 1 or 0 instead of a boolean.
    /// </summary>
    public class __CMutex__ : CMutex
    {
        public __CMutex__() : base() {}
        public void Close() { base.Close(); }
        public void ReleaseMutex() { base.ReleaseMutex(); }
        public int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
    }
     /// <summary>
     /// IsNull returns 1 for a null reference and 0 otherwise, giving an integer test in place of a
     /// boolean.
     /// </summary>
     public int IsNull( object obj ){ return (obj == null) ? 1 : 0; }
}

}
