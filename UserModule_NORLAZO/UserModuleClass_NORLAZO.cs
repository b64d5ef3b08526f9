/*
 * Sends vwApplyConfig requests as JSON text on a serial output and turns the JSON replies into
 * analog port feedback. A push on VWAPPLYCONFIG builds the request in TEMPTX$ from TARGET_ID,
 * VWCONFIGID, VWCONFIGPORTIN and the two string parameters, and TOPROCESSOR moves it to TX$.
 * Replies collect in the RX$ buffer. A loop in RX$_OnChange_1 cuts them at "]}", drops those
 * without this module's target ID, and calls SEARCH to pull quoted field values out. Each
 * portOut/portIn pair found sets the PORTOUT_FB output numbered by portOut to the portIn value,
 * while rspStatus and msg go to STATUS$ and MSG$.
 */
namespace UserModule_NORLAZO
{
    using UserModule_NORLAZO;
    using System;
    using Crestron;
    using Crestron.Logos.SplusLibrary;
    using Crestron.Logos.SplusObjects;
    using Crestron.SimplSharp;
    using Amib.Threading;
    using Crestron.SimplSharp.Reflection;
    using System.Reflection.Emit;
    
    public class UserModuleClass_NORLAZO : SplusObject
    {
        private static CCriticalSection g_criticalSection = new CCriticalSection();
        /// <summary>
        /// Signal indices. Each kind of signal has its own numbering, because LogosSplusInitialize
        /// keys the digital, analog, string and parameter lists separately by these values.
        /// </summary>
        const uint VWAPPLYCONFIG__DigitalInput__ = 0;
        const uint RX__DOLLAR____AnalogSerialInput__ = 0;
        const uint TARGET_ID__AnalogSerialInput__ = 1;
        const uint VWCONFIGID__AnalogSerialInput__ = 2;
        const uint VWCONFIGPORTIN__AnalogSerialInput__ = 3;
        const uint TX__DOLLAR____AnalogSerialOutput__ = 0;
        const uint PORTOUT_FB__AnalogSerialOutput__ = 1;
        const uint MNC_USERNAME__Parameter__ = 10;
        const uint MNC_PASSWORD__Parameter__ = 11;
        private Crestron.Logos.SplusObjects.DigitalInput VWAPPLYCONFIG;
        private Crestron.Logos.SplusObjects.BufferInput RX__DOLLAR__;
        private Crestron.Logos.SplusObjects.AnalogInput TARGET_ID;
        private Crestron.Logos.SplusObjects.AnalogInput VWCONFIGID;
        private Crestron.Logos.SplusObjects.AnalogInput VWCONFIGPORTIN;
        private Crestron.Logos.SplusObjects.StringOutput TX__DOLLAR__;
        /// <summary>
        /// Entries 1 to 50 are filled and use output numbers 1 to 50, since output 0 is TX$. A
        /// reply's portOut value indexes this array directly.
        /// </summary>
        private InOutArray<AnalogOutput> PORTOUT_FB;
        private Crestron.Logos.SplusObjects.StringParameter MNC_USERNAME;
        private Crestron.Logos.SplusObjects.StringParameter MNC_PASSWORD;
        private ushort I = 0;
        private ushort LENTEMP = 0;
        /// <summary>
        /// P1 and P2 are working positions written only inside SEARCH. Nothing reads them between
        /// calls.
        /// </summary>
        private ushort P1 = 0;
        private ushort P2 = 0;
        /// <summary>
        /// Counts passes of the vwApplyConfig reply loop so that one reply can't keep it running
        /// without end.
        /// </summary>
        private ushort COUNT = 0;
        /// <summary>
        /// Staging buffer for one outgoing request. The push handler fills it and TOPROCESSOR
        /// empties it.
        /// </summary>
        private CrestronString TEMPTX__DOLLAR__;
        /// <summary>
        /// Holds one gathered reply, which the parse steps cut down from the left as they go.
        /// </summary>
        private CrestronString TEMPRX__DOLLAR__;
        private CrestronString VWCONNECT__DOLLAR__;
        private CrestronString SDATA;
        private CrestronString TARGET__DOLLAR__;
        private CrestronString SEARCH__DOLLAR__;
        private CrestronString STATUS__DOLLAR__;
        private CrestronString MSG__DOLLAR__;
        private CrestronString PORTOUT__DOLLAR__;
        private CrestronString PORTIN__DOLLAR__;
        private SplusNVRAM _SplusNVRAM;
        
        
        /// <summary>
        /// Copies the staged request to TX$ and then empties TEMPTX$. The copy has to come first,
        /// or an empty string would be sent.
        /// </summary>
        private void TOPROCESSOR (  SplusExecutionContext __context__ ) 
            { 
            
            __context__.SourceCodeLine = 144;
            MakeString ( TX__DOLLAR__ , "{0}", TEMPTX__DOLLAR__ ) ; 
            __context__.SourceCodeLine = 146;
            TEMPTX__DOLLAR__  .UpdateValue ( ""  ) ; 
            
            }
            
        object VWAPPLYCONFIG_OnPush_0 ( Object __EventInfo__ )
        
            { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                {
                __context__.SourceCodeLine = 177;
                // A VWCONFIGPORTIN of 0 means the request carries no portIn field. Any other value
                // adds one.
                if ( Functions.TestForTrue  ( ( Functions.BoolToInt (VWCONFIGPORTIN  .UshortValue == 0))  ) ) 
                    {
                    __context__.SourceCodeLine = 179;
                    // With TARGET_ID 3 and VWCONFIGID 5, this gives
                    // {"p_targetId":3,"p_cmd":"vwApplyConfig","p_userName":"…","p_password":"…","p_data":[{"vwConfigId":"5"}]}.
                    // The values are cast to short, so inputs above 32767 print as negative
                    // numbers, such as 40000 as -25536.
                    MakeString ( TEMPTX__DOLLAR__ , "{{\"p_targetId\":{0:d},\"p_cmd\":\"vwApplyConfig\",\"p_userName\":\"{1}\",\"p_password\":\"{2}\",\"p_data\":[{{\"vwConfigId\":\"{3:d}\"}}]}}", (short)TARGET_ID  .UshortValue, MNC_USERNAME , MNC_PASSWORD , (short)VWCONFIGID  .UshortValue ) ; 
                    }
                
                else 
                    {
                    __context__.SourceCodeLine = 184;
                    // Same request with "portIn":"n" added to the p_data entry. With
                    // VWCONFIGPORTIN 2 the entry reads {"vwConfigId":"5","portIn":"2"}.
                    MakeString ( TEMPTX__DOLLAR__ , "{{\"p_targetId\":{0:d},\"p_cmd\":\"vwApplyConfig\",\"p_userName\":\"{1}\",\"p_password\":\"{2}\",\"p_data\":[{{\"vwConfigId\":\"{3:d}\",\"portIn\":\"{4:d}\"}}]}}", (short)TARGET_ID  .UshortValue, MNC_USERNAME , MNC_PASSWORD , (short)VWCONFIGID  .UshortValue, (short)VWCONFIGPORTIN  .UshortValue ) ; 
                    }
                
                __context__.SourceCodeLine = 188;
                // Sends the request just built. The if and else above each fill TEMPTX$, so it is
                // never empty at this point.
                TOPROCESSOR (  __context__ ) ; 
                
                }
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __SignalEventArg__ ); }
            return this;
            
        }
        
    /// <summary>
    /// Returns the text between the first S1 and the next S2 after it, or "-" when either marker is
    /// missing. For SOURCE "portOut":"3" and S1 "portOut":" (11 characters at position 1), P1 is
    /// 12, the closing quote is at 13, and Mid(SOURCE, 12, 1) gives "3". Only the first S1 counts.
    /// </summary>
    private CrestronString SEARCH ( SplusExecutionContext __context__, CrestronString S1 , CrestronString S2 , CrestronString SOURCE ) 
        { 
        
        __context__.SourceCodeLine = 151;
        if ( Functions.TestForTrue  ( ( Functions.BoolToInt (Functions.Find( S1 , SOURCE ) > 0))  ) ) 
            {
            __context__.SourceCodeLine = 153;
            // Positions are 1-based, so this is the first character after S1, where the value
            // begins.
            P1 = (ushort) ( (Functions.Find( S1 , SOURCE ) + Functions.Length( S1 )) ) ; 
            __context__.SourceCodeLine = 155;
            // The search for S2 starts at P1. Here S1 ends in a quote itself, so starting any
            // earlier would find that quote instead of the one closing the value.
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt (Functions.Find( S2 , SOURCE , (int)( P1 ) ) > 0))  ) ) 
                {
                __context__.SourceCodeLine = 157;
                P2 = (ushort) ( Functions.Find( S2 , SOURCE , P1 ) ) ; 
                __context__.SourceCodeLine = 158;
                // If S2 sits right at P1, the length is 0 and an empty string comes back, not "-".
                return Functions.Mid( SOURCE , (int)( P1 ) , (int)( (P2 - P1) ) ) ; 
                }
            
            else 
                {
                __context__.SourceCodeLine = 162;
                // "-" marks a missing field. The callers test for it before they use a port
                // number.
                return "-" ; 
                }
            
            }
        
        else 
            {
            __context__.SourceCodeLine = 167;
            return "-" ; 
            }
        
        }
        
    /// <summary>
    /// Runs as a loop that goes on as long as the handler lives. Each pass parses one reply taken
    /// from the RX$ buffer, so replies are handled one after another in arrival order.
    /// </summary>
    object RX__DOLLAR___OnChange_1 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
        try
        {
            SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
            {
            __context__.SourceCodeLine = 192;
            while ( Functions.TestForTrue  ( ( 1)  ) ) 
                {
                __context__.SourceCodeLine = 194;
                TEMPRX__DOLLAR__  .UpdateValue ( ""  ) ; 
                __context__.SourceCodeLine = 195;
                // Gather waits until RX$ holds text up to and including "]}" and removes that text
                // from the buffer. Any part of the next reply that arrived with it stays in RX$
                // for the next pass.
                TEMPRX__DOLLAR__  .UpdateValue ( Functions.Gather ( "]}" , RX__DOLLAR__ )  ) ; 
                __context__.SourceCodeLine = 196;
                // The filter is built from TARGET_ID's present value for each reply, so a target
                // set or changed after start is matched too. A TARGET_ID of 7 gives the filter
                // "p_targetId":7, (with the comma).
                MakeString ( TARGET__DOLLAR__ , "\"p_targetId\":{0:d},", (short)TARGET_ID  .UshortValue ) ; 
                __context__.SourceCodeLine = 197;
                // Replies that do not contain this module's target ID are dropped whole, so
                // several modules can share one RX$ feed. The comma after the ID keeps target 7
                // from matching replies for target 70.
                if ( Functions.TestForTrue  ( ( Functions.Find( TARGET__DOLLAR__ , TEMPRX__DOLLAR__ ))  ) ) 
                    {
                    __context__.SourceCodeLine = 199;
                    // Keeps everything after the first character of the target filter. For a reply
                    // of length 40 with the filter at position 10, the last 30 characters are
                    // kept. Text before this target's ID, such as another target's fields, is cut
                    // off.
                    TEMPRX__DOLLAR__  .UpdateValue ( Functions.Right ( TEMPRX__DOLLAR__ ,  (int) ( (Functions.Length( TEMPRX__DOLLAR__ ) - Functions.Find( TARGET__DOLLAR__ , TEMPRX__DOLLAR__ )) ) )  ) ; 
                    __context__.SourceCodeLine = 201;
                    // A vwconnection reply carries a single port pair, so it is read once with no
                    // loop.
                    if ( Functions.TestForTrue  ( ( Functions.Find( "vwconnection" , TEMPRX__DOLLAR__ ))  ) ) 
                        {
                        __context__.SourceCodeLine = 204;
                        // PORTOUT$ and PORTIN$ were created with room for 4 characters.
                        PORTOUT__DOLLAR__  .UpdateValue ( SEARCH (  __context__ , "\"portOut\":\"", "\"", TEMPRX__DOLLAR__ )  ) ; 
                        __context__.SourceCodeLine = 205;
                        PORTIN__DOLLAR__  .UpdateValue ( SEARCH (  __context__ , "\"portIn\":\"", "\"", TEMPRX__DOLLAR__ )  ) ; 
                        __context__.SourceCodeLine = 207;
                        // SEARCH returns "-" when a field is missing. In that case, or when the
                        // output number is outside 1 to 50, the feedback array is not written.
                        if ( Functions.TestForTrue  ( ( Functions.BoolToInt (PORTOUT__DOLLAR__ != "-" && Functions.Atoi( PORTOUT__DOLLAR__ ) >= 1 && Functions.Atoi( PORTOUT__DOLLAR__ ) <= 50))  ) ) 
                            {
                            __context__.SourceCodeLine = 208;
                            // A reply with "portOut":"12" and "portIn":"4" sets PORTOUT_FB[12] to
                            // 4. PORTIN$ is not checked, so "-" or an empty value goes straight to
                            // Atoi.
                            PORTOUT_FB [ Functions.Atoi( PORTOUT__DOLLAR__ ) ]  .Value = (ushort) ( Functions.Atoi( PORTIN__DOLLAR__ ) ) ; 
                            }
                        
                        __context__.SourceCodeLine = 211;
                        // Status and message are read from whatever is left of the trimmed reply,
                        // and when their markers are missing they become "-".
                        STATUS__DOLLAR__  .UpdateValue ( SEARCH (  __context__ , "\"rspStatus\":\"", "\"", TEMPRX__DOLLAR__ )  ) ; 
                        __context__.SourceCodeLine = 212;
                        MSG__DOLLAR__  .UpdateValue ( SEARCH (  __context__ , "\"msg\":\"", "\"", TEMPRX__DOLLAR__ )  ) ; 
                        
                        } 
                    
                    else 
                        {
                        __context__.SourceCodeLine = 220;
                        // A vwApplyConfig reply can carry several port pairs. The loop below moves
                        // through them by trimming TEMPRX$ so that it starts at each portOut
                        // marker in turn.
                        if ( Functions.TestForTrue  ( ( Functions.Find( "vwApplyConfig" , TEMPRX__DOLLAR__ ))  ) ) 
                            {
                            __context__.SourceCodeLine = 222;
                            // Reset for every reply, so the pass limit applies to each reply on
                            // its own.
                            COUNT = (ushort) ( 0 ) ; 
                            __context__.SourceCodeLine = 223;
                            do 
                                { 
                                __context__.SourceCodeLine = 225;
                                // Searching from position 2 skips a marker already at position 1,
                                // which is the pair just handled, and finds the next one. Keeping
                                // Length − pos + 1 characters makes TEMPRX$ start at that marker.
                                // If no marker is found, Find gives 0 and the whole string is
                                // kept, so SEARCH returns "-" and the loop ends.
                                TEMPRX__DOLLAR__  .UpdateValue ( Functions.Right ( TEMPRX__DOLLAR__ ,  (int) ( (Functions.Length( TEMPRX__DOLLAR__ ) - Functions.Find( "\"portOut\":\"" , TEMPRX__DOLLAR__ , (int)(2) ) + 1) ) )  ) ; 
                                __context__.SourceCodeLine = 231;
                                PORTOUT__DOLLAR__  .UpdateValue ( SEARCH (  __context__ , "\"portOut\":\"", "\"", TEMPRX__DOLLAR__ )  ) ; 
                                __context__.SourceCodeLine = 232;
                                PORTIN__DOLLAR__  .UpdateValue ( SEARCH (  __context__ , "\"portIn\":\"", "\"", TEMPRX__DOLLAR__ )  ) ; 
                                __context__.SourceCodeLine = 234;
                                if ( Functions.TestForTrue  ( ( Functions.BoolToInt (PORTOUT__DOLLAR__ != "-" && Functions.Atoi( PORTOUT__DOLLAR__ ) >= 1 && Functions.Atoi( PORTOUT__DOLLAR__ ) <= 50))  ) ) 
                                    {
                                    __context__.SourceCodeLine = 235;
                                    PORTOUT_FB [ Functions.Atoi( PORTOUT__DOLLAR__ ) ]  .Value = (ushort) ( Functions.Atoi( PORTIN__DOLLAR__ ) ) ; 
                                    }
                                
                                __context__.SourceCodeLine = 238;
                                STATUS__DOLLAR__  .UpdateValue ( SEARCH (  __context__ , "\"rspStatus\":\"", "\"", TEMPRX__DOLLAR__ )  ) ; 
                                __context__.SourceCodeLine = 239;
                                MSG__DOLLAR__  .UpdateValue ( SEARCH (  __context__ , "\"msg\":\"", "\"", TEMPRX__DOLLAR__ )  ) ; 
                                __context__.SourceCodeLine = 244;
                                // COUNT is checked before it is raised, so the 52nd pass is the
                                // last. That pass is still handled in full before the break.
                                if ( Functions.TestForTrue  ( ( Functions.BoolToInt (COUNT > 50))  ) ) 
                                    {
                                    __context__.SourceCodeLine = 245;
                                    break ; 
                                    }
                                
                                __context__.SourceCodeLine = 247;
                                COUNT = (ushort) ( (COUNT + 1) ) ; 
                                } 
                            while ( ! (Functions.TestForTrue ( Functions.BoolToInt ( Functions.Find( "\"portOut\":\"" , TEMPRX__DOLLAR__ , (int)(2) ) <= 0 )))); 
                            __context__.SourceCodeLine = 252;
                            // Read again after the loop from the remaining tail, which holds the
                            // last pair and anything after it.
                            STATUS__DOLLAR__  .UpdateValue ( SEARCH (  __context__ , "\"rspStatus\":\"", "\"", TEMPRX__DOLLAR__ )  ) ; 
                            __context__.SourceCodeLine = 253;
                            MSG__DOLLAR__  .UpdateValue ( SEARCH (  __context__ , "\"msg\":\"", "\"", TEMPRX__DOLLAR__ )  ) ; 
                            
                            }
                        
                        }
                    
                    }
                
                __context__.SourceCodeLine = 192;
                } 
            
            
            }
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( __SignalEventArg__ ); }
        return this;
        
        }
        
    /// <summary>
    /// Does no startup work beyond starting the main context. All behaviour comes from the two
    /// input handlers.
    /// </summary>
    public override object FunctionMain (  object __obj__ ) 
        { 
        try
        {
            SplusExecutionContext __context__ = SplusFunctionMainStartCode();
            
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler(); }
        return __obj__;
        }
        
    public override void LogosSplusInitialize()
    {
        _SplusNVRAM = new SplusNVRAM( this );
        // Capacities: the reply and request buffers take 65534 characters, and TARGET$, STATUS$
        // and MSG$ take 30.
        TEMPTX__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 65534, this );
        TEMPRX__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 65534, this );
        VWCONNECT__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 2500, this );
        SDATA  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 65534, this );
        TARGET__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 30, this );
        SEARCH__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 30, this );
        STATUS__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 30, this );
        MSG__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 30, this );
        PORTOUT__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 4, this );
        PORTIN__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 4, this );
        
        VWAPPLYCONFIG = new Crestron.Logos.SplusObjects.DigitalInput( VWAPPLYCONFIG__DigitalInput__, this );
        m_DigitalInputList.Add( VWAPPLYCONFIG__DigitalInput__, VWAPPLYCONFIG );
        
        TARGET_ID = new Crestron.Logos.SplusObjects.AnalogInput( TARGET_ID__AnalogSerialInput__, this );
        m_AnalogInputList.Add( TARGET_ID__AnalogSerialInput__, TARGET_ID );
        
        VWCONFIGID = new Crestron.Logos.SplusObjects.AnalogInput( VWCONFIGID__AnalogSerialInput__, this );
        m_AnalogInputList.Add( VWCONFIGID__AnalogSerialInput__, VWCONFIGID );
        
        VWCONFIGPORTIN = new Crestron.Logos.SplusObjects.AnalogInput( VWCONFIGPORTIN__AnalogSerialInput__, this );
        m_AnalogInputList.Add( VWCONFIGPORTIN__AnalogSerialInput__, VWCONFIGPORTIN );
        
        // The loop fills entries 1 to 50, since the array is used 1-based, giving them output
        // numbers PORTOUT_FB__AnalogSerialOutput__ + i, which are 1 to 50.
        PORTOUT_FB = new InOutArray<AnalogOutput>( 50, this );
        for( uint i = 0; i < 50; i++ )
        {
            PORTOUT_FB[i+1] = new Crestron.Logos.SplusObjects.AnalogOutput( PORTOUT_FB__AnalogSerialOutput__ + i, this );
            m_AnalogOutputList.Add( PORTOUT_FB__AnalogSerialOutput__ + i, PORTOUT_FB[i+1] );
        }
        
        TX__DOLLAR__ = new Crestron.Logos.SplusObjects.StringOutput( TX__DOLLAR____AnalogSerialOutput__, this );
        m_StringOutputList.Add( TX__DOLLAR____AnalogSerialOutput__, TX__DOLLAR__ );
        
        // RX$ buffers up to 5000 characters of incoming text for Gather to take from.
        RX__DOLLAR__ = new Crestron.Logos.SplusObjects.BufferInput( RX__DOLLAR____AnalogSerialInput__, 5000, this );
        m_StringInputList.Add( RX__DOLLAR____AnalogSerialInput__, RX__DOLLAR__ );
        
        
        MNC_USERNAME = new Crestron.Logos.SplusObjects.StringParameter( MNC_USERNAME__Parameter__, this );
        m_ParameterList.Add( MNC_USERNAME__Parameter__, MNC_USERNAME );
        
        MNC_PASSWORD = new Crestron.Logos.SplusObjects.StringParameter( MNC_PASSWORD__Parameter__, this );
        m_ParameterList.Add( MNC_PASSWORD__Parameter__, MNC_PASSWORD );
        
        
        // Only a rising edge on VWAPPLYCONFIG sends a request, and every change to RX$ goes to the
        // reply handler.
        VWAPPLYCONFIG.OnDigitalPush.Add( new InputChangeHandlerWrapper( VWAPPLYCONFIG_OnPush_0, false ) );
        RX__DOLLAR__.OnSerialChange.Add( new InputChangeHandlerWrapper( RX__DOLLAR___OnChange_1, true ) );
        
        _SplusNVRAM.PopulateCustomAttributeList( true );
        
        NVRAM = _SplusNVRAM;
        
    }
    
    /// <summary>
    /// No work is done at this stage of startup.
    /// </summary>
    public override void LogosSimplSharpInitialize()
    {
        
        
    }
    
    public UserModuleClass_NORLAZO ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
    
    
    /// <summary>
    /// Returns 1 for null and 0 otherwise.
    /// </summary>
    public int IsNull( object obj ){ return (obj == null) ? 1 : 0; }
    
    [SplusStructAttribute(-1, true, false)]
    public class SplusNVRAM : SplusStructureBase
    {
    
        public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) { }
        
    }
    
    /// <summary>
    /// Exposes CEvent's reset, set and wait results as 1 or 0 in place of bool.
    /// </summary>
    public class __CEvent__ : CEvent
    {
        public __CEvent__() {}
        public void Close() { base.Close(); }
        public int Reset() { return base.Reset() ? 1 : 0; }
        public int Set() { return base.Set() ? 1 : 0; }
        public new int Wait( int timeOutInMs ) { return base.Wait( timeOutInMs ) ? 1 : 0; }
    }
    
    /// <summary>
    /// Exposes CMutex's wait result as 1 or 0 in place of bool.
    /// </summary>
    public class __CMutex__ : CMutex
    {
        public __CMutex__() {}
        public void Close() { base.Close(); }
        public void ReleaseMutex() { base.ReleaseMutex(); }
        public new int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
    }
}
}
