/*
 * Builds a JSON "select_preset" command whenever one of 255 preset inputs is pushed and sends it
 * on the TX$ string output. It also reads replies from the RX$ buffer and picks the rspStatus and
 * msg values out of replies for the current target. A push goes from the preset handler into
 * TEMPTX$, and TOPROCESSOR then copies it to TX$. On the receive side, the change handler splits
 * the buffer at each "]}", trims the text to the target marker and calls SEARCH for each value.
 * LogosSplusInitialize has to run first, because it creates every signal and attaches both
 * handlers.
 */
using System;
using Crestron;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;
using Crestron.SimplSharp;

namespace UserModule_RALDEVIO
{
    public class UserModuleClass_RALDEVIO : SplusObject
    {
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        
        Crestron.Logos.SplusObjects.AnalogInput TARGET_ID;
        InOutArray<DigitalInput> SELECT_PRESET;
        Crestron.Logos.SplusObjects.BufferInput RX__DOLLAR__;
        Crestron.Logos.SplusObjects.StringOutput TX__DOLLAR__;
        StringParameter MNC_USERNAME;
        StringParameter MNC_PASSWORD;
        ushort I = 0;
        ushort LENTEMP = 0;
        ushort P1 = 0;
        ushort P2 = 0;
        /// <summary>
        /// TEMPTX$ carries the command from the push handler to TOPROCESSOR. TEMPRX$ holds one
        /// reply frame at a time while it is parsed.
        /// </summary>
        CrestronString TEMPTX__DOLLAR__;
        CrestronString TEMPRX__DOLLAR__;
        CrestronString TARGET__DOLLAR__;
        CrestronString SEARCH__DOLLAR__;
        CrestronString STATUS__DOLLAR__;
        CrestronString MSG__DOLLAR__;
        CrestronString PORTOUT__DOLLAR__;
        CrestronString PORTIN__DOLLAR__;
        
        /// <summary>
        /// Sends the text in TEMPTX$ out on TX$ and then empties it, so the next command is built
        /// from a blank string.
        /// </summary>
        private void TOPROCESSOR (  SplusExecutionContext __context__ ) 
            { 
            
            __context__.SourceCodeLine = 133;
            MakeString (  TX__DOLLAR__ , "{0}", TEMPTX__DOLLAR__ ) ; 
            __context__.SourceCodeLine = 135;
            TEMPTX__DOLLAR__  .UpdateValue ( ""  ) ; 
            
            }
            
        /// <summary>
        /// Returns the text in SOURCE that lies between the first S1 and the next S2 after it, or
        /// "-" when either marker is missing. Positions are 1-based. For example, if SOURCE begins
        /// "rspStatus":"ok" then S1 (13 characters) is found at 1, so P1 = 14. The closing quote is
        /// found at 16, and Mid(SOURCE, 14, 2) gives ok.
        /// </summary>
        CrestronString SEARCH (  SplusExecutionContext __context__, CrestronString S1, CrestronString S2, CrestronString SOURCE ) 
            { 
            __context__.SourceCodeLine = 140;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( Functions.Find( S1 , SOURCE ) > 0 ))  ) ) 
                { 
                __context__.SourceCodeLine = 142;
                P1 = (ushort) ((Functions.Find( S1 , SOURCE ) + Functions.Length( S1 ))) ; 
                __context__.SourceCodeLine = 144;
                // This search starts at P1, so S2 is looked for only after S1. That matters when
                // S1 and S2 share characters, as the quote does here.
                if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( Functions.Find( S2 , SOURCE , P1 ) > 0 ))  ) ) 
                    { 
                    __context__.SourceCodeLine = 146;
                    P2 = (ushort) ( Functions.Find( S2 , SOURCE , P1 ) ) ; 
                    __context__.SourceCodeLine = 147;
                    return Functions.Mid ( SOURCE, (int)( P1 ), (int)( (P2 - P1) ) ) ; 
                    } 
                
                else 
                    { 
                    __context__.SourceCodeLine = 151;
                    return "-"; 
                    } 
                
                } 
            
            else 
                { 
                __context__.SourceCodeLine = 156;
                return "-"; 
                } 
            
            }
            
        /// <summary>
        /// Runs on the rising edge of any SELECT_PRESET input, and all 255 inputs share this one
        /// handler.
        /// </summary>
        object SELECT_PRESET_OnPush_0 ( Object __EventInfo__ )
        
            { 
            Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                __context__.SourceCodeLine = 167;
                // The array index tells which input fired. Pressing input 7 with TARGET_ID at 3
                // produces {"p_targetId":3,"p_cmd":"select_preset",…,"p_data":[{"presetId":"7"}]}.
                I = (ushort) ( Functions.GetLastModifiedArrayIndex( __SignalEventArg__ ) ) ; 
                __context__.SourceCodeLine = 169;
                // The doubled braces are literal braces in the format string. The preset ID is
                // sent as a quoted string, while the target ID is sent as a bare number.
                MakeString (  TEMPTX__DOLLAR__ , "{{\"p_targetId\":{0:d},\"p_cmd\":\"select_preset\",\"p_userName\":\"{1}\",\"p_password\":\"{2}\",\"p_data\":[{{\"presetId\":\"{3:d}\"}}]}}", (short)TARGET_ID.UshortValue, MNC_USERNAME , MNC_PASSWORD , (short)I ) ; 
                __context__.SourceCodeLine = 172;
                TOPROCESSOR (  __context__ ) ; 
                
            
            
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __SignalEventArg__ ); }
            return this;
            
        }
        
    /// <summary>
    /// Attached to RX$ changes. It loops forever, handling one reply frame on each pass.
    /// </summary>
    object RX__DOLLAR___OnChange_1 ( Object __EventInfo__ )
    
        { 
        Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
        try
        {
            SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
            __context__.SourceCodeLine = 177;
            while ( Functions.TestForTrue  ( ( 1)  ) ) 
                { 
                __context__.SourceCodeLine = 179;
                TEMPRX__DOLLAR__  .UpdateValue ( ""  ) ; 
                __context__.SourceCodeLine = 180;
                // Gather waits until "]}" appears in RX$, then takes the text up to and including
                // it out of the buffer, so each pass gets exactly one frame.
                TEMPRX__DOLLAR__  .UpdateValue ( Functions.Gather ( "]}" , RX__DOLLAR__ )  ) ; 
                __context__.SourceCodeLine = 181;
                // The target marker is built from TARGET_ID's present value for each reply, so a
                // target set or changed after start-up is matched too. The comma after the ID keeps
                // target 3 from matching 30 to 39.
                MakeString (  TARGET__DOLLAR__ , "\"p_targetId\":{0:d},", (short)TARGET_ID.UshortValue) ; 
                __context__.SourceCodeLine = 182;
                if ( Functions.TestForTrue  ( ( Functions.Find( TARGET__DOLLAR__ , TEMPRX__DOLLAR__ ))  ) ) 
                    { 
                    __context__.SourceCodeLine = 184;
                    // Keeps everything after the first character of the target marker. With a
                    // 50-character frame and the marker at position 5, Right keeps 45 characters,
                    // which are positions 6 to 50. The parsing that follows therefore only sees
                    // the text from this target's entry onward.
                    TEMPRX__DOLLAR__  .UpdateValue ( Functions.Right( TEMPRX__DOLLAR__,  (int) ( (Functions.Length( TEMPRX__DOLLAR__ ) - Functions.Find( TARGET__DOLLAR__ , TEMPRX__DOLLAR__ )) ) )  ) ; 
                    __context__.SourceCodeLine = 186;
                    // Only select_preset replies are parsed. Replies to other commands for the
                    // same target are dropped.
                    if ( Functions.TestForTrue  ( ( Functions.Find( "select_preset" , TEMPRX__DOLLAR__ ))  ) ) 
                        { 
                        __context__.SourceCodeLine = 189;
                        // Both values end at the next double quote, so a value that contains an
                        // escaped quote is cut off at that point.
                        STATUS__DOLLAR__  .UpdateValue ( SEARCH (  __context__ , "\"rspStatus\":\"", "\"", TEMPRX__DOLLAR__)  ) ; 
                        __context__.SourceCodeLine = 190;
                        MSG__DOLLAR__  .UpdateValue ( SEARCH (  __context__ , "\"msg\":\"", "\"", TEMPRX__DOLLAR__)  ) ; 
                        
                        } 
                    
                    } 
                
                __context__.SourceCodeLine = 177;
                }
            
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( __SignalEventArg__ ); }
        return this;
        
    }
    
/// <summary>
/// Does nothing at start-up beyond the standard entry and exit handling. All setup happens in
/// LogosSplusInitialize.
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
    
    // The numbers are maximum lengths in characters. Command and reply frames can be up to 1500,
    // while TARGET$, STATUS$ and MSG$ are limited to 30.
    TEMPTX__DOLLAR__  = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 1500, this );
    TEMPRX__DOLLAR__  = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 1500, this );
    TARGET__DOLLAR__  = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 30, this );
    SEARCH__DOLLAR__  = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 30, this );
    STATUS__DOLLAR__  = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 30, this );
    MSG__DOLLAR__  = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 30, this );
    PORTOUT__DOLLAR__  = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 4, this );
    PORTIN__DOLLAR__  = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 4, this );
    
    // The array is 1-based, so inputs 1 to 255 map to join offsets 0 to 254 from
    // SELECT_PRESET__DigitalInput__.
    SELECT_PRESET = new InOutArray<DigitalInput>( 255, this );
    for( uint i = 0; i < 255; i++ )
    {
        SELECT_PRESET[i+1] = new Crestron.Logos.SplusObjects.DigitalInput( SELECT_PRESET__DigitalInput__ + i, SELECT_PRESET__DigitalInput__, this );
        m_DigitalInputList.Add( SELECT_PRESET__DigitalInput__ + i, SELECT_PRESET[i+1] );
    }
    
    TARGET_ID = new Crestron.Logos.SplusObjects.AnalogInput( TARGET_ID__AnalogSerialInput__, this );
    m_AnalogInputList.Add( TARGET_ID__AnalogSerialInput__, TARGET_ID );
    
    TX__DOLLAR__ = new Crestron.Logos.SplusObjects.StringOutput( TX__DOLLAR____AnalogSerialOutput__, this );
    m_StringOutputList.Add( TX__DOLLAR____AnalogSerialOutput__, TX__DOLLAR__ );
    
    // RX$ is a buffer input that can hold up to 5000 characters. Several frames can be waiting in
    // it, and Gather takes them one at a time.
    RX__DOLLAR__ = new Crestron.Logos.SplusObjects.BufferInput( RX__DOLLAR____AnalogSerialInput__, 5000, this );
    m_StringInputList.Add( RX__DOLLAR____AnalogSerialInput__, RX__DOLLAR__ );
    
    MNC_USERNAME = new Crestron.Logos.SplusObjects.StringParameter( MNC_USERNAME__Parameter__, this );
    m_ParameterList.Add( MNC_USERNAME__Parameter__, MNC_USERNAME );
    MNC_PASSWORD = new Crestron.Logos.SplusObjects.StringParameter( MNC_PASSWORD__Parameter__, this );
    m_ParameterList.Add( MNC_PASSWORD__Parameter__, MNC_PASSWORD );
    
    
    // Handlers are attached only after every signal exists, so no event can fire on a signal that
    // has not been created yet.
    for( uint i = 0; i < 255; i++ )
        SELECT_PRESET[i+1].OnDigitalPush.Add( new Crestron.Logos.SplusObjects.InputChangeHandlerWrapper( SELECT_PRESET_OnPush_0, false ) );
        
    RX__DOLLAR__.OnSerialChange.Add( new Crestron.Logos.SplusObjects.InputChangeHandlerWrapper( RX__DOLLAR___OnChange_1, true ) );
    
    _SplusNVRAM.PopulateCustomAttributeList( true );
    
    NVRAM = _SplusNVRAM;
    
}

public override void LogosSimplSharpInitialize()
{
    
    
}

public UserModuleClass_RALDEVIO ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}


/// <summary>
/// These are the join and parameter numbers passed to each signal's constructor. Inputs and outputs
/// each have their own numbering, so TX$ and TARGET_ID can both use 0.
/// </summary>
const uint TARGET_ID__AnalogSerialInput__ = 0;
const uint SELECT_PRESET__DigitalInput__ = 0;
const uint RX__DOLLAR____AnalogSerialInput__ = 1;
const uint TX__DOLLAR____AnalogSerialOutput__ = 0;
const uint MNC_USERNAME__Parameter__ = 10;
const uint MNC_PASSWORD__Parameter__ = 11;

    
    [SplusStructAttribute(-1, true, false)]
    public class SplusNVRAM : SplusStructureBase
    {
    
        public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
        
        
    }
    
    SplusNVRAM _SplusNVRAM = null;
    
    /// <summary>
    /// Returns 1 for null and 0 otherwise, giving an integer result instead of a bool.
    /// </summary>
    public int IsNull( object obj ){ return (obj == null) ? 1 : 0; }
    
/// <summary>
/// Wraps CEvent so that each result comes back as 1 or 0 instead of true or false.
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
/// Wraps CMutex in the same way, and WaitForMutex returns 1 or 0.
/// </summary>
public class __CMutex__ : CMutex
{
    public __CMutex__() : base() {}
    public void Close() { base.Close(); }

    public void ReleaseMutex() { base.ReleaseMutex(); }
    public int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
}

}
}
