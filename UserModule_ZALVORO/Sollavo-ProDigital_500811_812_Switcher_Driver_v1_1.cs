/*
 * Turns analog port changes into JSON switching commands and turns JSON replies into per-port
 * feedback. When any of 255 analog inputs changes, a "connection" command is built with the target
 * ID, the two string parameters, the input's index and its value, staged in TEMPTX$ and sent on
 * TX$ by TOPROCESSOR. Serial text on RX$ collects in a buffer; a looping handler takes one reply
 * at a time up to "]}", keeps only replies for the current target, and copies each portOut/portIn
 * pair it finds to the matching feedback output. All signals and handlers are created in
 * LogosSplusInitialize, so no event runs before it.
 */
using System;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;
using Crestron.SimplSharp;
using UserModule_ZALVORO;

namespace UserModule_ZALVORO
{
    public class UserModuleClass_ZALVORO : SplusObject
    {
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        
        const uint RX__DOLLAR____AnalogSerialInput__ = 0;
        const uint TARGET_ID__AnalogSerialInput__ = 1;
        const uint PORTOUT__AnalogSerialInput__ = 2;
        const uint TX__DOLLAR____AnalogSerialOutput__ = 0;
        const uint PORTOUT_FB__AnalogSerialOutput__ = 1;
        const uint MNC_USERNAME__Parameter__ = 10;
        const uint MNC_PASSWORD__Parameter__ = 11;
        
        Crestron.Logos.SplusObjects.BufferInput RX__DOLLAR__;
        Crestron.Logos.SplusObjects.AnalogInput TARGET_ID;
        InOutArray<AnalogInput> PORTOUT;
        Crestron.Logos.SplusObjects.StringOutput TX__DOLLAR__;
        InOutArray<AnalogOutput> PORTOUT_FB;
        StringParameter MNC_USERNAME;
        StringParameter MNC_PASSWORD;
        ushort I = 0;
        ushort LENTEMP = 0;
        ushort P1 = 0;
        ushort P2 = 0;
        ushort COUNT = 0;
        CrestronString TEMPTX__DOLLAR__;
        CrestronString TEMPRX__DOLLAR__;
        CrestronString TARGET__DOLLAR__;
        CrestronString SEARCH__DOLLAR__;
        CrestronString STATUS__DOLLAR__;
        CrestronString MSG__DOLLAR__;
        CrestronString PORTOUT__DOLLAR__;
        CrestronString PORTIN__DOLLAR__;
        
        /// <summary>
        /// Sends whatever the command builder staged and then empties the staging string, so the
        /// next command starts blank.
        /// </summary>
        private void TOPROCESSOR (SplusExecutionContext __context__)
        {
            
            __context__.SourceCodeLine = 140;
            MakeString ( TX__DOLLAR__ , "{0}", TEMPTX__DOLLAR__ ) ; 
            __context__.SourceCodeLine = 142;
            TEMPTX__DOLLAR__  .UpdateValue ( ""  ) ; 
            
            
        }
        
    /// <summary>
    /// Returns the text between the first S1 in SOURCE and the next S2 after it, or "-" if either
    /// is missing. For example, with SOURCE "portOut":"12"... and S1 "portOut":" (11 characters)
    /// found at 1, P1 is 12. The closing quote is found at 14, so Mid(SOURCE, 12, 2) gives "12". P1
    /// and P2 are module fields, so each call overwrites them.
    /// </summary>
    private CrestronString SEARCH (  SplusExecutionContext __context__, CrestronString S1 , CrestronString S2 , CrestronString SOURCE ) 
        { 
        
        
        __context__.SourceCodeLine = 147;
        if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( Functions.Find( S1 , SOURCE ) > 0 ))  ) ) 
            { 
            __context__.SourceCodeLine = 149;
            // P1 points at the first character after S1, so the value starts there and S2 is
            // searched only from there onward.
            P1 = (ushort) ( (Functions.Find( S1 , SOURCE ) + Functions.Length( S1 )) ) ; 
            __context__.SourceCodeLine = 151;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( Functions.Find( S2 , SOURCE , (int)( P1 ) ) > 0 ))  ) ) 
                { 
                __context__.SourceCodeLine = 153;
                P2 = (ushort) ( Functions.Find( S2 , SOURCE , (int)( P1 ) ) ) ; 
                __context__.SourceCodeLine = 154;
                return ( Functions.Mid( SOURCE , (int)( P1 ), (int)( (P2 - P1) ) ) ) ; 
                } 
            
            else 
                {
                __context__.SourceCodeLine = 158;
                return ( "-" ) ; 
                }
            
            } 
        
        else 
            {
            __context__.SourceCodeLine = 163;
            return ( "-" ) ; 
            }
        
        }
        
    /// <summary>
    /// Runs for whichever of the 255 PORTOUT inputs changed; the array index becomes the output
    /// port and the input's new value becomes the input port.
    /// </summary>
    object PORTOUT_OnChange_0 ( Object __EventInfo__ )
    
        { 
        Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
        try
        {
            Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
            
            __context__.SourceCodeLine = 172;
            I = (ushort) ( Functions.GetLastModifiedArrayIndex( __SignalEventArg__ ) ) ; 
            __context__.SourceCodeLine = 174;
            // With target 5 and PORTOUT[3] set to 7, this builds
            // {"p_targetId":5,"p_cmd":"connection",...,"p_data":[{"portOut":"3","portIn":"7"}]}.
            // Doubled braces are literal braces in the format string, and the username and
            // password parameters are inserted as given.
            MakeString ( TEMPTX__DOLLAR__ , "{{\"p_targetId\":{0:d},\"p_cmd\":\"connection\",\"p_userName\":\"{1}\",\"p_password\":\"{2}\",\"p_data\":[{{\"portOut\":\"{3:d}\",\"portIn\":\"{4:d}\"}}]}}", (short)TARGET_ID  .UshortValue, MNC_USERNAME, MNC_PASSWORD, (short)I, (short)PORTOUT[ I ] .UshortValue ) ; 
            __context__.SourceCodeLine = 177;
            TOPROCESSOR (  __context__  ) ; 
            
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( __SignalEventArg__ ); }
        return this;
        
    }
    
    /// <summary>
    /// Runs as a long-lived loop. Each pass blocks in Gather until a full reply ending in "]}" is
    /// in the buffer, then parses that reply, so replies are handled one by one in arrival order.
    /// </summary>
    object RX__DOLLAR___OnChange_1 ( Object __EventInfo__ )
    
        { 
        Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
        try
        {
            Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
            
            __context__.SourceCodeLine = 182;
            while ( Functions.TestForTrue  ( (1)  ) ) 
                { 
                __context__.SourceCodeLine = 184;
                // TEMPRX$ is cleared first so a reply shorter than the last one leaves none of the
                // old text behind.
                TEMPRX__DOLLAR__  .UpdateValue ( ""  ) ; 
                __context__.SourceCodeLine = 185;
                TEMPRX__DOLLAR__  .UpdateValue ( Functions.Gather ( "]}" , RX__DOLLAR__ )  ) ; 
                __context__.SourceCodeLine = 186;
                // The filter is built from TARGET_ID's present value for each reply, so a target
                // set or changed after start is matched too. The buffer holds 30 characters.
                MakeString ( TARGET__DOLLAR__ , "\"p_targetId\":{0:d},", (short)TARGET_ID  .UshortValue ) ; 
                __context__.SourceCodeLine = 187;
                // Only replies that carry this controller's "p_targetId":N, key are parsed; the
                // comma keeps target 1 from matching replies for target 10.
                // Replies meant for other targets are dropped, and the Gather above has already
                // removed them from the buffer.
                if ( Functions.TestForTrue  ( ( Functions.Find( TARGET__DOLLAR__ , TEMPRX__DOLLAR__ ))  ) ) 
                    { 
                    __context__.SourceCodeLine = 189;
                    // Keeps the last Length - position characters, which drops everything before
                    // the target key plus its opening quote. For example, in a 100-character reply
                    // with the key at 10, the last 90 characters remain. Later searches therefore
                    // start inside this target's part of the reply.
                    TEMPRX__DOLLAR__  .UpdateValue ( Functions.Right( TEMPRX__DOLLAR__ ,  (int) ( (Functions.Length( TEMPRX__DOLLAR__ ) - Functions.Find( TARGET__DOLLAR__ , TEMPRX__DOLLAR__ )) )  )  ) ; 
                    __context__.SourceCodeLine = 191;
                    // Port pairs are read only from replies that mention "connection" or
                    // "select_preset"; other replies for this target are gathered and discarded.
                    if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( Functions.TestForTrue(Functions.Find( "connection" , TEMPRX__DOLLAR__ ))  || Functions.TestForTrue(Functions.Find( "select_preset" , TEMPRX__DOLLAR__ )) ))  ) ) 
                        { 
                        __context__.SourceCodeLine = 196;
                        COUNT = (ushort) ( 0 ) ; 
                        __context__.SourceCodeLine = 197;
                        do 
                            { 
                            __context__.SourceCodeLine = 199;
                            // The search starts at position 2, so a "portOut":" already sitting at
                            // position 1 is skipped. Each pass then cuts the text to begin at the
                            // next entry, which moves the loop forward one entry at a time.
                            TEMPRX__DOLLAR__  .UpdateValue ( Functions.Right( TEMPRX__DOLLAR__ ,  (int) ( (Functions.Length( TEMPRX__DOLLAR__ ) - Functions.Find( "\"portOut\":\"" , TEMPRX__DOLLAR__ , 2 )) + 1 )  )  ) ; 
                            __context__.SourceCodeLine = 205;
                            // Both values are looked up in the trimmed text, so they come from the
                            // current entry or the nearest one after it. A missing field gives
                            // "-".
                            PORTOUT__DOLLAR__  .UpdateValue ( SEARCH (  __context__ , "\"portOut\":\"", "\"", TEMPRX__DOLLAR__ )  ) ; 
                            __context__.SourceCodeLine = 206;
                            PORTIN__DOLLAR__  .UpdateValue ( SEARCH (  __context__ , "\"portIn\":\"", "\"", TEMPRX__DOLLAR__ )  ) ; 
                            __context__.SourceCodeLine = 208;
                            // The "-" check and the 1 to 255 range keep missing or out-of-range
                            // port numbers from being used as an index.
                            if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( PORTOUT__DOLLAR__  !=  "-" && Functions.Atoi( PORTOUT__DOLLAR__ ) >= 1 && Functions.Atoi( PORTOUT__DOLLAR__ ) <= 255 ))  ) ) 
                                { 
                                __context__.SourceCodeLine = 209;
                                // Atoi of the port text is used straight as the feedback index.
                                // Outputs exist only for 1 to 255, so an entry for any other
                                // number sets no feedback.
                                PORTOUT_FB [ Functions.Atoi( PORTOUT__DOLLAR__ )]  .Value = (ushort) ( Functions.Atoi( PORTIN__DOLLAR__ ) ) ; 
                                } 
                            
                            __context__.SourceCodeLine = 212;
                            // Status and message are taken from the first occurrence at or after
                            // the current entry. The strings that receive them hold 30 characters.
                            STATUS__DOLLAR__  .UpdateValue ( SEARCH (  __context__ , "\"rspStatus\":\"", "\"", TEMPRX__DOLLAR__ )  ) ; 
                            __context__.SourceCodeLine = 213;
                            MSG__DOLLAR__  .UpdateValue ( SEARCH (  __context__ , "\"msg\":\"", "\"", TEMPRX__DOLLAR__ )  ) ; 
                            __context__.SourceCodeLine = 218;
                            // The cap ends parsing after 257 passes: COUNT is 0 on the first pass,
                            // so the break happens when it reaches 256.
                            if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( COUNT > 255 ))  ) ) 
                                {
                                __context__.SourceCodeLine = 219;
                                break ; 
                                }
                            
                            __context__.SourceCodeLine = 221;
                            COUNT = (ushort) ( (COUNT + 1) ) ; 
                            } 
                        while (! ( Functions.TestForTrue  ( ( Functions.BoolToInt ( Functions.Find( "\"portOut\":\"" , TEMPRX__DOLLAR__ , 2 ) <= 0 ))  ) )); 
                        } 
                    
                    } 
                
                __context__.SourceCodeLine = 182;
                } 
            
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( __SignalEventArg__ ); }
        return this;
        
    }
    
/// <summary>
/// Does no startup work; the module acts only through the change handlers registered during
/// initialization.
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
    // The NVRAM structure has no members, so nothing is kept across restarts.
    _SplusNVRAM = new SplusNVRAM( this );
    
    // The send and receive working strings hold 1500 characters. The port strings hold 4, which is
    // room for values such as "255".
    TEMPTX__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 1500, this );
    TEMPRX__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 1500, this );
    TARGET__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 30, this );
    SEARCH__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 30, this );
    STATUS__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 30, this );
    MSG__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 30, this );
    PORTOUT__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 4, this );
    PORTIN__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 4, this );
    TARGET_ID = new Crestron.Logos.SplusObjects.AnalogInput( TARGET_ID__AnalogSerialInput__, this );
    m_AnalogInputList.Add( TARGET_ID__AnalogSerialInput__, TARGET_ID );
    
    // Signal arrays are used 1-based, so slots 1 to 255 are filled. Input join numbers run from 2
    // upward, placed after RX$ at 0 and TARGET_ID at 1.
    PORTOUT = new InOutArray<AnalogInput>( 255, this );
    for( uint i = 0; i < 255; i++ )
    {
        PORTOUT[i+1] = new Crestron.Logos.SplusObjects.AnalogInput( PORTOUT__AnalogSerialInput__ + i, PORTOUT__AnalogSerialInput__, this );
        m_AnalogInputList.Add( PORTOUT__AnalogSerialInput__ + i, PORTOUT[i+1] );
    }
    
    // Feedback outputs take join numbers from 1 upward, after TX$ at 0. The slot index matches the
    // port number written by the reply parser.
    PORTOUT_FB = new InOutArray<AnalogOutput>( 255, this );
    for( uint i = 0; i < 255; i++ )
    {
        PORTOUT_FB[i+1] = new Crestron.Logos.SplusObjects.AnalogOutput( PORTOUT_FB__AnalogSerialOutput__ + i, this );
        m_AnalogOutputList.Add( PORTOUT_FB__AnalogSerialOutput__ + i, PORTOUT_FB[i+1] );
    }
    
    TX__DOLLAR__ = new Crestron.Logos.SplusObjects.StringOutput( TX__DOLLAR____AnalogSerialOutput__, this );
    m_StringOutputList.Add( TX__DOLLAR____AnalogSerialOutput__, TX__DOLLAR__ );
    
    // The receive buffer holds up to 5000 characters until Gather takes complete replies out of
    // it.
    RX__DOLLAR__ = new Crestron.Logos.SplusObjects.BufferInput( RX__DOLLAR____AnalogSerialInput__, 5000, this );
    m_StringInputList.Add( RX__DOLLAR____AnalogSerialInput__, RX__DOLLAR__ );
    
    MNC_USERNAME = new StringParameter( MNC_USERNAME__Parameter__, this );
    m_ParameterList.Add( MNC_USERNAME__Parameter__, MNC_USERNAME );
    
    MNC_PASSWORD = new StringParameter( MNC_PASSWORD__Parameter__, this );
    m_ParameterList.Add( MNC_PASSWORD__Parameter__, MNC_PASSWORD );
    
    
    // One shared handler is attached to all 255 inputs; it tells them apart by the last modified
    // array index.
    for( uint i = 0; i < 255; i++ )
        PORTOUT[i+1].OnAnalogChange.Add( new InputChangeHandlerWrapper( PORTOUT_OnChange_0, false ) );
        
    RX__DOLLAR__.OnSerialChange.Add( new InputChangeHandlerWrapper( RX__DOLLAR___OnChange_1, true ) );
    
    _SplusNVRAM.PopulateCustomAttributeList( true );
    
    NVRAM = _SplusNVRAM;
    }
    
public override void LogosSimplSharpInitialize()
    {
    
    
    }
    
    public UserModuleClass_ZALVORO ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
    
    /// <summary>
    /// Returns 1 for null and 0 otherwise, giving an integer test in place of a bool.
    /// </summary>
    public int IsNull(object obj){ return (obj == null) ? 1 : 0; }
    
    [SplusStructAttribute(-1, true, false)]
    public class SplusNVRAM : SplusStructureBase
    {
    
        public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
        
        
    }
    
    SplusNVRAM _SplusNVRAM = null;
    
    /// <summary>
    /// Wraps the platform event and returns 1 or 0 from its operations in place of true or false.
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
    /// Wraps the platform mutex and reports whether the wait succeeded as 1 or 0.
    /// </summary>
    public class __CMutex__ : CMutex
    {
        public __CMutex__() {}
        public void Close() { base.Close(); }
        public void ReleaseMutex() { base.ReleaseMutex(); }
        public int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
    }
}
}
