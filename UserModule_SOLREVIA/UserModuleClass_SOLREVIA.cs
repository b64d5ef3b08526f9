/*
 * Builds an mvApplyConfig JSON request when the MVAPPLYCONFIG input is pushed and sends it on the
 * TX$ serial output. The push handler reads the target id, config id and window id inputs, the
 * optional MAC string, the audio and on-top flags, and the username and password parameters. It
 * assembles the request in the shared TEMPTX$ buffer and calls TOPROCESSOR, which copies that
 * buffer to TX$ and then empties it. LogosSplusInitialize must run first: it allocates every
 * string buffer, registers each signal under its index and attaches the push handler. SEARCH
 * returns the text found between two markers.
 */
using System;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;
using Crestron.SimplSharp;

namespace UserModule_SOLREVIA
{
    public class UserModuleClass_SOLREVIA : SplusObject
    {
        /// <summary>
        /// Index constants give each signal's slot within its own kind of list, so 0 is used by a
        /// digital input, a string input and the string output without clashing; the two parameters
        /// sit at 10 and 11.
        /// </summary>
        private const uint MVSETTINGS_IS_AUDIO__DigitalInput__ = 0;
        private const uint MVSETTINGS_ON_TOP__DigitalInput__ = 1;
        private const uint MVAPPLYCONFIG__DigitalInput__ = 2;
        private const uint MVSETTINGS_MAC__DOLLAR____AnalogSerialInput__ = 0;
        private const uint RX__DOLLAR____AnalogSerialInput__ = 1;
        private const uint TARGET_ID__AnalogSerialInput__ = 2;
        private const uint MVCONFIGID__AnalogSerialInput__ = 3;
        private const uint MVSETTINGS_WINDOW_ID__AnalogSerialInput__ = 4;
        private const uint TX__DOLLAR____AnalogSerialOutput__ = 0;
        private const uint MNC_USERNAME__Parameter__ = 10;
        private const uint MNC_PASSWORD__Parameter__ = 11;
        /// <summary>
        /// Signal objects are created and registered in LogosSplusInitialize and stay null until it
        /// runs.
        /// </summary>
        private Crestron.Logos.SplusObjects.DigitalInput MVSETTINGS_IS_AUDIO;
        private Crestron.Logos.SplusObjects.DigitalInput MVSETTINGS_ON_TOP;
        private Crestron.Logos.SplusObjects.DigitalInput MVAPPLYCONFIG;
        private Crestron.Logos.SplusObjects.StringInput MVSETTINGS_MAC__DOLLAR__;
        private Crestron.Logos.SplusObjects.BufferInput RX__DOLLAR__;
        private Crestron.Logos.SplusObjects.AnalogInput TARGET_ID;
        private Crestron.Logos.SplusObjects.AnalogInput MVCONFIGID;
        private Crestron.Logos.SplusObjects.AnalogInput MVSETTINGS_WINDOW_ID;
        private Crestron.Logos.SplusObjects.StringOutput TX__DOLLAR__;
        private Crestron.Logos.SplusObjects.StringParameter MNC_USERNAME;
        private Crestron.Logos.SplusObjects.StringParameter MNC_PASSWORD;
        private ushort I = 0;
        private ushort LENTEMP = 0;
        /// <summary>
        /// SEARCH writes P1 and P2 as 1-based positions in its SOURCE string.
        /// </summary>
        private ushort P1 = 0;
        private ushort P2 = 0;
        private ushort COUNT = 0;
        /// <summary>
        /// TEMPTX$ holds an outgoing request until TOPROCESSOR sends it; the other buffers are
        /// sized in LogosSplusInitialize.
        /// </summary>
        private CrestronString TEMPTX__DOLLAR__;
        private CrestronString TEMPRX__DOLLAR__;
        private CrestronString MVCONNECT__DOLLAR__;
        private CrestronString SDATA;
        private CrestronString TARGET__DOLLAR__;
        private CrestronString SEARCH__DOLLAR__;
        private CrestronString STATUS__DOLLAR__;
        private CrestronString MSG__DOLLAR__;
        private CrestronString PORTOUT__DOLLAR__;
        private CrestronString PORTIN__DOLLAR__;
        private SplusNVRAM _SplusNVRAM;
        
/// <summary>
/// Sends whatever has been built in TEMPTX$ and clears it, so each request leaves the buffer empty
/// for the next one.
/// </summary>
void TOPROCESSOR ( SplusExecutionContext __context__ ) 
    { 
    
    __context__.SourceCodeLine = 152;
    MakeString ( TX__DOLLAR__ , "{0}", TEMPTX__DOLLAR__ ) ; 
    __context__.SourceCodeLine = 154;
    // Clearing after the send matters because callers build the request into TEMPTX$ and expect it
    // to start empty.
    TEMPTX__DOLLAR__  .UpdateValue ( ""  ) ; 
    
    
    }
    
/// <summary>
/// Returns the text between the first S1 in SOURCE and the next S2 after it, or "-" when either
/// marker is absent. Find is 1-based and returns 0 when not found. Example: SOURCE "x=5;", S1 "x=",
/// S2 ";" gives Find 1, so P1 = 1 + 2 = 3; ";" is found at 4, and Mid(SOURCE, 3, 1) returns "5".
/// </summary>
CrestronString SEARCH ( SplusExecutionContext __context__, CrestronString S1 , CrestronString S2 , CrestronString SOURCE ) 
    { 
    
    __context__.SourceCodeLine = 159;
    if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( (Functions.Find( S1 , SOURCE ) > 0) ))  ) ) 
        { 
        __context__.SourceCodeLine = 161;
        // P1 points just past S1, so the returned text excludes the opening marker.
        P1 = (ushort) ( (Functions.Find( S1 , SOURCE ) + Functions.Length( S1 )) ) ; 
        __context__.SourceCodeLine = 163;
        // The S2 search starts at P1, so an S2 that appears before S1 is ignored.
        if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( (Functions.Find( S2 , SOURCE , P1 ) > 0) ))  ) ) 
            { 
            __context__.SourceCodeLine = 165;
            P2 = (ushort) ( Functions.Find( S2 , SOURCE, P1 ) ) ; 
            __context__.SourceCodeLine = 166;
            // If S2 follows S1 directly, P2 equals P1 and the result is an empty string, not "-".
            return ( Functions.Mid( SOURCE ,  (int) ( P1 ) ,  (int) ( (P2 - P1) ) )) ; 
            }
        
        else 
            { 
            __context__.SourceCodeLine = 170;
            return ( "-") ; 
            }
        
        }
    
    else 
        { 
        __context__.SourceCodeLine = 175;
        return ( "-") ; 
        }
    
    }
    
/// <summary>
/// Runs on each rising edge of MVAPPLYCONFIG. Each optional piece is built as a fragment that
/// starts with a comma, or as an empty string, so the pieces can be joined in any mix without stray
/// separators.
/// </summary>
object MVAPPLYCONFIG_OnPush_0 ( Object __EventInfo__ )
    
    { 
    SignalEventArgs __eArgs__ = (SignalEventArgs)__EventInfo__; 
    // An exception goes to ObjectCatchHandler, and ObjectFinallyHandler always runs, so a failed
    // build sends nothing and leaves TEMPTX$ as it was.
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__eArgs__);
        CrestronString MVSETTINGSTX;
        // Fragment buffers hold at most 255 characters each.
        MVSETTINGSTX  = new CrestronString ( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 255, this ) ;
        CrestronString WINDOWIDTX;
        WINDOWIDTX  = new CrestronString ( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 255, this ) ;
        CrestronString MACTX;
        MACTX  = new CrestronString ( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 255, this ) ;
        CrestronString AUDIOTX;
        AUDIOTX  = new CrestronString ( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 255, this ) ;
        CrestronString ONTOPTX;
        ONTOPTX  = new CrestronString ( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 255, this ) ;
        ushort LEN1 = 0;
        
        
        __context__.SourceCodeLine = 187;
        // An empty MAC string leaves the macTx field out of the request.
        LEN1 = (ushort) ( Functions.Length( MVSETTINGS_MAC__DOLLAR__ ) ) ; 
        __context__.SourceCodeLine = 190;
        if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( (LEN1 > 0) ))  ) ) 
            { 
            __context__.SourceCodeLine = 192;
            MakeString ( MACTX , ",\"macTx\": \"{0}\"", MVSETTINGS_MAC__DOLLAR__ ) ; 
            } 
        
        else 
            { 
            __context__.SourceCodeLine = 196;
            MakeString ( MACTX , "" ) ; 
            }
        
        __context__.SourceCodeLine = 200;
        // An unwired audio input leaves the isAudio field out entirely; a wired one always sends
        // "1" or "0".
        if ( Functions.TestForTrue  ( ( IsSignalDefined( MVSETTINGS_IS_AUDIO ))  ) ) 
            { 
            __context__.SourceCodeLine = 202;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt (MVSETTINGS_IS_AUDIO  .Value == 1) )  ) ) 
                { 
                __context__.SourceCodeLine = 204;
                MakeString ( AUDIOTX , ",\"isAudio\": \"1\"" ) ; 
                } 
            
            else 
                { 
                __context__.SourceCodeLine = 208;
                MakeString ( AUDIOTX , ",\"isAudio\": \"0\"" ) ; 
                } 
            
            } 
        
        else 
            { 
            __context__.SourceCodeLine = 213;
            MakeString ( AUDIOTX , "" ) ; 
            }
        
        __context__.SourceCodeLine = 218;
        // The on-top flag follows the same rule: omitted when unwired, otherwise "1" or "0".
        if ( Functions.TestForTrue  ( ( IsSignalDefined( MVSETTINGS_ON_TOP ))  ) ) 
            { 
            __context__.SourceCodeLine = 220;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt (MVSETTINGS_ON_TOP  .Value == 1) )  ) ) 
                { 
                __context__.SourceCodeLine = 222;
                MakeString ( ONTOPTX , ",\"onTop\": \"1\"" ) ; 
                } 
            
            else 
                { 
                __context__.SourceCodeLine = 226;
                MakeString ( ONTOPTX , ",\"onTop\": \"0\"" ) ; 
                } 
            
            } 
        
        else 
            { 
            __context__.SourceCodeLine = 231;
            MakeString ( ONTOPTX , "" ) ; 
            }
        
        __context__.SourceCodeLine = 235;
        // A window id of zero means no per-window settings: MVSETTINGSTX stays empty and the MAC,
        // audio and on-top values are built but not sent.
        if ( Functions.TestForTrue  ( ( Functions.BoolToInt (MVSETTINGS_WINDOW_ID  .UshortValue == 0) )  ) ) 
            { 
            __context__.SourceCodeLine = 237;
            MakeString ( MVSETTINGSTX , "" ) ; 
            } 
        
        else 
            { 
            __context__.SourceCodeLine = 241;
            // WINDOWIDTX has no leading comma because it always opens the mvSettings object.
            MakeString ( WINDOWIDTX , "\"windowId\": \"{0:d}\"", (short)MVSETTINGS_WINDOW_ID  .UshortValue) ; 
            __context__.SourceCodeLine = 242;
            // Doubled braces are literal braces in the format string. Example: window 1, no MAC,
            // audio wired high and on-top unwired give ,"mvSettings": [{"windowId": "1","isAudio":
            // "1"}].
            MakeString ( MVSETTINGSTX , ",\"mvSettings\": [{{{0}{1}{2}{3}}}]", WINDOWIDTX , MACTX , AUDIOTX , ONTOPTX ) ; 
            }
        
        __context__.SourceCodeLine = 246;
        // Example: target 3, config 2 and window 0 give
        // {"p_targetId":"3","p_cmd":"mvApplyConfig","p_userName":"u","p_password":"p","p_data":[{"mvConfigId":"2"}]},
        // where u and p are the parameter values.
        MakeString ( TEMPTX__DOLLAR__ , "{{\"p_targetId\":\"{0:d}\",\"p_cmd\":\"mvApplyConfig\",\"p_userName\":\"{1}\",\"p_password\":\"{2}\",\"p_data\":[{{\"mvConfigId\":\"{3:d}\"{4}}}]}}", (short)TARGET_ID  .UshortValue, MNC_USERNAME , MNC_PASSWORD , (short)MVCONFIGID  .UshortValue, MVSETTINGSTX) ; 
        __context__.SourceCodeLine = 249;
        // The send has to come last, because TOPROCESSOR clears TEMPTX$ after copying it out.
        TOPROCESSOR (  __context__  ) ; 
        
        
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler(__eArgs__); }
        return this;
        
    }
    
/// <summary>
/// Runs once at startup and formats TARGET$ from TARGET_ID's value at that moment; unlike the push
/// handler, the number is written without quotes.
/// </summary>
public override object FunctionMain (  object __obj__ ) 
    { 
    try
    {
        SplusExecutionContext __context__ = SplusFunctionMainStartCode();
        
        __context__.SourceCodeLine = 256;
        MakeString ( TARGET__DOLLAR__ , "\"p_targetId\":{0:d}", (short)TARGET_ID  .UshortValue) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler(); }
    return __obj__;
    }
    
/// <summary>
/// Allocates every buffer before any signal is registered, and attaches the push handler only after
/// all inputs exist, so the handler never sees an unset field.
/// </summary>
public override void LogosSplusInitialize()
{
    _SplusNVRAM = new SplusNVRAM( this );
    TEMPTX__DOLLAR__  = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 65534, this );
    TEMPRX__DOLLAR__  = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 65534, this );
    MVCONNECT__DOLLAR__  = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 2500, this );
    SDATA  = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 65534, this );
    TARGET__DOLLAR__  = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 30, this );
    SEARCH__DOLLAR__  = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 30, this );
    STATUS__DOLLAR__  = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 30, this );
    MSG__DOLLAR__  = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 30, this );
    PORTOUT__DOLLAR__  = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 4, this );
    PORTIN__DOLLAR__  = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 4, this );
    
    MVSETTINGS_IS_AUDIO = new Crestron.Logos.SplusObjects.DigitalInput( MVSETTINGS_IS_AUDIO__DigitalInput__, this );
    m_DigitalInputList.Add( MVSETTINGS_IS_AUDIO__DigitalInput__, MVSETTINGS_IS_AUDIO );
    
    MVSETTINGS_ON_TOP = new Crestron.Logos.SplusObjects.DigitalInput( MVSETTINGS_ON_TOP__DigitalInput__, this );
    m_DigitalInputList.Add( MVSETTINGS_ON_TOP__DigitalInput__, MVSETTINGS_ON_TOP );
    
    MVAPPLYCONFIG = new Crestron.Logos.SplusObjects.DigitalInput( MVAPPLYCONFIG__DigitalInput__, this );
    m_DigitalInputList.Add( MVAPPLYCONFIG__DigitalInput__, MVAPPLYCONFIG );
    
    TARGET_ID = new Crestron.Logos.SplusObjects.AnalogInput( TARGET_ID__AnalogSerialInput__, this );
    m_AnalogInputList.Add( TARGET_ID__AnalogSerialInput__, TARGET_ID );
    
    MVCONFIGID = new Crestron.Logos.SplusObjects.AnalogInput( MVCONFIGID__AnalogSerialInput__, this );
    m_AnalogInputList.Add( MVCONFIGID__AnalogSerialInput__, MVCONFIGID );
    
    MVSETTINGS_WINDOW_ID = new Crestron.Logos.SplusObjects.AnalogInput( MVSETTINGS_WINDOW_ID__AnalogSerialInput__, this );
    m_AnalogInputList.Add( MVSETTINGS_WINDOW_ID__AnalogSerialInput__, MVSETTINGS_WINDOW_ID );
    
    // The MAC string input accepts up to 17 characters.
    MVSETTINGS_MAC__DOLLAR__ = new Crestron.Logos.SplusObjects.StringInput( MVSETTINGS_MAC__DOLLAR____AnalogSerialInput__, 17, this );
    m_StringInputList.Add( MVSETTINGS_MAC__DOLLAR____AnalogSerialInput__, MVSETTINGS_MAC__DOLLAR__ );
    
    TX__DOLLAR__ = new Crestron.Logos.SplusObjects.StringOutput( TX__DOLLAR____AnalogSerialOutput__, this );
    m_StringOutputList.Add( TX__DOLLAR____AnalogSerialOutput__, TX__DOLLAR__ );
    
    // RX$ is registered in the string input list with a 5000-character buffer.
    RX__DOLLAR__ = new Crestron.Logos.SplusObjects.BufferInput( RX__DOLLAR____AnalogSerialInput__, 5000, this );
    m_StringInputList.Add( RX__DOLLAR____AnalogSerialInput__, RX__DOLLAR__ );
    
    MNC_USERNAME = new Crestron.Logos.SplusObjects.StringParameter( MNC_USERNAME__Parameter__, this );
    m_ParameterList.Add( MNC_USERNAME__Parameter__, MNC_USERNAME );
    
    MNC_PASSWORD = new Crestron.Logos.SplusObjects.StringParameter( MNC_PASSWORD__Parameter__, this );
    m_ParameterList.Add( MNC_PASSWORD__Parameter__, MNC_PASSWORD );
    
    
    // Only MVAPPLYCONFIG has an event handler; changes on the other inputs are read only when it
    // is pushed.
    MVAPPLYCONFIG.OnDigitalPush.Add( new InputChangeHandlerWrapper( MVAPPLYCONFIG_OnPush_0, false ) );
    _SplusNVRAM.PopulateCustomAttributeList( true );
    
    NVRAM = _SplusNVRAM;
    
}

public override void LogosSimplSharpInitialize()
{
    
    
}

/// <summary>
/// Passes the instance name, reference id and string encoding straight to the base class.
/// </summary>
public UserModuleClass_SOLREVIA ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}

// Embedded Functions

    
public int IsNull(object obj)
{ 

    // Returns 1 for null and 0 for any other object, in the integer style of the wrappers below.
    if (obj != null)
        return 0; 
    else
        return 1;

}

// declare one critical section for the class
private static CCriticalSection g_criticalSection = new CCriticalSection();





    /// <summary>
    /// Declares no stored members; an instance is created and assigned to NVRAM in
    /// LogosSplusInitialize.
    /// </summary>
    [SplusStructAttribute(-1, true, false)]
    public class SplusNVRAM : SplusStructureBase
    {

        public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
        

        
    }
    
    
/// <summary>
/// Wraps the platform event and turns each boolean result into 1 for true and 0 for false.
/// </summary>
public class __CEvent__ : CEvent
{
    public __CEvent__() : base() {}
    public new void Close() { base.Close(); }
    public new int Reset() { if(!base.Reset()) return 0; else return 1; } 
    public new int Set() { if(!base.Set()) return 0; else return 1; }
    public new int Wait(int timeOutInMs) { if(!base.Wait(timeOutInMs)) return 0; else return 1; }
}


/// <summary>
/// Wraps the platform mutex; WaitForMutex reports success as 1 and failure as 0.
/// </summary>
public class __CMutex__ : CMutex
{
    public __CMutex__() : base() {}
    public new void Close() { base.Close(); }
    public new void ReleaseMutex() { base.ReleaseMutex(); }
    public new int WaitForMutex() { if(!base.WaitForMutex()) return 0; else return 1; }
}


};
}
