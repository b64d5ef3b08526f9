/*
 * Unit tests for five modules, each started alone with no network. Pressing or setting an input
 * must put the expected JSON command on a string output. A reply fed into a string input must set
 * outputs, private variables or the trace. Replies for another target id must be ignored. Replies
 * joined in one string, or one reply split over two inputs, must each be handled.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using Crestron.Logos.SplusObjects;
using UserModule_MELRIVO;
using UserModule_NORLAZO;
using UserModule_RALDEVIO;
using UserModule_SOLREVIA;
using UserModule_ZALVORO;
using Xunit;
using static Tests.Host;

namespace Tests
{
    public class RaldevioTests
    {
        /// <summary>
        /// The reply names target 3, the value analog input 0 is given at start.
        /// </summary>
        const string Reply = "{\"p_targetId\":3,\"p_cmd\":\"select_preset\",\"p_data\":[{\"presetId\":\"7\",\"rspStatus\":\"OK\",\"msg\":\"done\"}]}";
        readonly UserModuleClass_RALDEVIO module = Started(new UserModuleClass_RALDEVIO("RALDEVIO", "001", Ascii), Credentials(), new Dictionary<uint, ushort> { [0] = 3 });

        bool Handled(string status, string message)
        {
            // Reads private status, message and receive buffer. An empty buffer shows the reply
            // was taken up.
            return Field(module, "STATUS__DOLLAR__") == status && Field(module, "MSG__DOLLAR__") == message && Field(module, "TEMPRX__DOLLAR__") == "";
        }

        [Fact]
        public void Preset_press_sends_select_preset_and_its_reply_sets_status_and_message()
        {
            BlockingCollection<string> tx = Values(module.m_StringOutputList[0]);
            // Pressing digital input 6 must send presetId 7.
            module.m_DigitalInputList[6].Push();
            Assert.Equal("{\"p_targetId\":3,\"p_cmd\":\"select_preset\",\"p_userName\":\"admin\",\"p_password\":\"secret\",\"p_data\":[{\"presetId\":\"7\"}]}", tx.Next());

            module.m_StringInputList[1].SetValue(Reply);
            WaitUntil(() => Handled("OK", "done"));
        }

        [Fact]
        public void Reply_for_another_target_changes_neither_status_nor_message()
        {
            module.m_StringInputList[1].SetValue(Reply);
            WaitUntil(() => Handled("OK", "done"));
            // The reply loop empties TEMPRX$ before it waits for the next reply, so TEMPRX$ is
            // empty again only once the reply below has been handled.
            Field(module, "TEMPRX__DOLLAR__").UpdateValue("pending");
            // The same reply for target 4, with ERR and fail. If it were taken, status and message
            // would change.
            module.m_StringInputList[1].SetValue(Reply.Replace(":3,", ":4,").Replace("OK", "ERR").Replace("done", "fail"));
            WaitUntil(() => Field(module, "TEMPRX__DOLLAR__") == "");
            // The values from the first reply must still stand.
            Assert.True(Handled("OK", "done"));
        }
    }

    public class MelrivoTests
    {
        const string Prefix = "{\"p_targetId\":5,\"p_cmd\":\"";
        const string Credentials = "\",\"p_userName\":\"admin\",\"p_password\":\"secret\",\"p_data\":[{";

        static UserModuleClass_MELRIVO Melrivo(ushort deviceType)
        {
            // 10 is the target id, 11 and 12 are the credentials, 13 is port 2 (seen in every
            // command), and 14 is the device type under test. 15 and 16 are both 1, matching the
            // ack and feedback values of the rs232 command.
            Dictionary<uint, object> parameters = new Dictionary<uint, object> { [10] = 5, [11] = "admin", [12] = "secret", [13] = 2, [14] = deviceType, [15] = 1, [16] = 1 };
            return Started(new UserModuleClass_MELRIVO("MELRIVO", "002", Ascii), parameters, new Dictionary<uint, ushort>());
        }

        [Theory]
        [InlineData(1, "\"portOut\":\"2\"")]
        [InlineData(2, "\"portIn\":\"2\"")]
        public void Reboot_sends_reboot_devices_for_the_port_of_its_device_type(ushort deviceType, string port)
        {
            UserModuleClass_MELRIVO module = Melrivo(deviceType);
            BlockingCollection<string> tx = Values(module.m_StringOutputList[1]);
            module.m_DigitalInputList[0].Push();
            // Device type 1 must name the port portOut, and type 2 must name it portIn.
            Assert.Equal(Prefix + "reboot_devices" + Credentials + port + "}]}", tx.Next());
        }

        [Theory]
        [InlineData(0, "48656C6C6F", "send_data_to_rs232", ",\"ack\":1,\"feedback\":1")]
        [InlineData(1, "0A0B", "send_data_to_ir", "")]
        public void ComTx_and_IrTx_send_their_data_to_the_port(uint input, string data, string command, string options)
        {
            UserModuleClass_MELRIVO module = Melrivo(1);
            BlockingCollection<string> tx = Values(module.m_StringOutputList[1]);
            module.m_StringInputList[input].SetValue(data);
            // Only the rs232 command must carry ack and feedback. The IR command ends after
            // hexdata.
            Assert.Equal(Prefix + command + Credentials + "\"portOut\":\"2\",\"hexdata\":\"" + data + "\"" + options + "}]}", tx.Next());
        }

        [Fact]
        public void ComTx_over_390_characters_is_traced_not_sent_and_then_dropped()
        {
            UserModuleClass_MELRIVO module = Melrivo(1);
            BlockingCollection<string> tx = Values(module.m_StringOutputList[1]);
            // 391 characters, one over the limit named in the trace.
            module.m_StringInputList[0].SetValue(new string('A', 391));
            // Neither check waits, so the rejection and its trace are expected before SetValue
            // returns.
            Assert.Empty(tx);
            Assert.True(Traced("comTx$ Error: maximum length is 390 characters, now 391"));

            // A short string afterwards must go out by itself, showing the long one was not kept
            // back.
            module.m_StringInputList[0].SetValue("0A");
            Assert.Contains("\"hexdata\":\"0A\"", tx.Next());
        }

        [Fact]
        public void Serial_reply_for_its_port_comes_out_on_ComRx_and_one_for_another_port_does_not()
        {
            UserModuleClass_MELRIVO module = Melrivo(1);
            BlockingCollection<string> comRx = Values(module.m_StringOutputList[0]);
            string reply = "{\"p_targetId\":5,\"p_cmd\":\"send_data_to_rs232\",\"p_data\":[{\"port\":\"2\",\"rspStatus\":\"OK\",\"msg\":\"OK123\"}]}";
            module.m_StringInputList[2].SetValue(reply);
            Assert.Equal("OK123", comRx.Next());

            // Three replies in one string: one for port 3, one for target 55, then one for port 2
            // and target 5 with LATER. Only the last matches, and target 55 shows that 5 is not
            // matched as a prefix.
            module.m_StringInputList[2].SetValue(reply.Replace("\"2\"", "\"3\"") + reply.Replace(":5,", ":55,") + reply.Replace("OK123", "LATER"));
            Assert.Equal("LATER", comRx.Next());
        }
    }

    public class SolreviaTests
    {
        /// <summary>
        /// Unlike the other modules, the target id here is quoted as a string.
        /// </summary>
        const string Command = "{\"p_targetId\":\"4\",\"p_cmd\":\"mvApplyConfig\",\"p_userName\":\"admin\",\"p_password\":\"secret\",\"p_data\":[{\"mvConfigId\":\"2\"";
        /// <summary>
        /// Analog inputs 2 and 3 give target 4 and config 2.
        /// </summary>
        readonly UserModuleClass_SOLREVIA module = Started(new UserModuleClass_SOLREVIA("SOLREVIA", "004", Ascii), Credentials(), new Dictionary<uint, ushort> { [2] = 4, [3] = 2 });
        readonly BlockingCollection<string> tx;

        public SolreviaTests() { tx = Values(module.m_StringOutputList[0]); }

        /// <summary>
        /// Sets the window from analog input 4, then presses and releases digital input 2 to send
        /// one command.
        /// </summary>
        string Apply(ushort window)
        {
            module.m_AnalogInputList[4].SetValue(window);
            module.m_DigitalInputList[2].Push();
            module.m_DigitalInputList[2].Release();
            return tx.Next();
        }

        [Fact]
        public void Apply_sends_mvApplyConfig_with_the_settings_of_tied_inputs()
        {
            // Tied makes IsSignalDefined return 1, and only tied inputs are expected in the
            // settings. Input 0 is tied and pressed, giving isAudio 1. Input 1 is tied but never
            // pressed, giving onTop 0.
            module.m_DigitalInputList[0].Tied = true;
            module.m_DigitalInputList[0].Push();
            module.m_DigitalInputList[1].Tied = true;
            module.m_StringInputList[0].SetValue("00:11:22:33:44:55");
            Assert.Equal(Command + ",\"mvSettings\": [{\"windowId\": \"1\",\"macTx\": \"00:11:22:33:44:55\",\"isAudio\": \"1\",\"onTop\": \"0\"}]}]}", Apply(1));
        }

        [Fact]
        public void Window_zero_sends_no_settings_and_untied_inputs_and_no_mac_are_left_out()
        {
            module.m_DigitalInputList[0].Push();
            // Window 0 must leave out mvSettings altogether.
            Assert.Equal(Command + "}]}", Apply(0));
            // With no input tied and no MAC set, only windowId remains.
            Assert.Equal(Command + ",\"mvSettings\": [{\"windowId\": \"1\"}]}]}", Apply(1));
        }
    }

    public class ZalvoroTests
    {
        /// <summary>
        /// The reply routes input 5 to output 2 and input 7 to output 3 for target 6.
        /// </summary>
        const string Reply = "{\"p_targetId\":6,\"p_cmd\":\"connection\",\"p_data\":[{\"portOut\":\"2\",\"portIn\":\"5\",\"rspStatus\":\"OK\",\"msg\":\"done\"},{\"portOut\":\"3\",\"portIn\":\"7\",\"rspStatus\":\"OK\",\"msg\":\"done\"}]}";
        /// <summary>
        /// Analog input 1 gives target 6.
        /// </summary>
        readonly UserModuleClass_ZALVORO module = Started(new UserModuleClass_ZALVORO("ZALVORO", "005", Ascii), Credentials(), new Dictionary<uint, ushort> { [1] = 6 });
        readonly BlockingCollection<(uint, ushort)> feedback = new BlockingCollection<(uint, ushort)>();

        public ZalvoroTests()
        {
            // Tags each change with its output's join, so a test checks which output changed as
            // well as the value.
            foreach (AnalogOutput output in module.m_AnalogOutputList.Values)
                output.Changed += value => feedback.Add((output.Join, value));
        }

        [Fact]
        public void PortOut_value_routes_that_input_to_the_output()
        {
            BlockingCollection<string> tx = Values(module.m_StringOutputList[0]);
            // Setting analog input 3 to 5 must route input 5 to portOut 2.
            module.m_AnalogInputList[3].SetValue(5);
            Assert.Equal("{\"p_targetId\":6,\"p_cmd\":\"connection\",\"p_userName\":\"admin\",\"p_password\":\"secret\",\"p_data\":[{\"portOut\":\"2\",\"portIn\":\"5\"}]}", tx.Next());
        }

        [Fact]
        public void Reply_in_two_pieces_sets_the_feedback_of_each_output()
        {
            // Cut at character 60, inside the JSON, so the first piece must be kept until the
            // second completes it.
            module.m_StringInputList[0].SetValue(Reply.Substring(0, 60));
            module.m_StringInputList[0].SetValue(Reply.Substring(60));
            Assert.Equal((2u, (ushort)5), feedback.Next());
            Assert.Equal((3u, (ushort)7), feedback.Next());
        }

        [Fact]
        public void Reply_for_another_target_sets_nothing()
        {
            // The replies for targets 8 and 66 are skipped. The third reply is for target 6, with
            // its second route changed to 4 and 9.
            module.m_StringInputList[0].SetValue(Reply.Replace(":6,", ":8,") + Reply.Replace(":6,", ":66,") + Reply.Replace("\"3\",\"portIn\":\"7\"", "\"4\",\"portIn\":\"9\""));
            Assert.Equal((2u, (ushort)5), feedback.Next());
            Assert.Equal((4u, (ushort)9), feedback.Next());
        }

        [Fact]
        public void Reply_for_a_changed_target_sets_feedback_and_skips_an_output_out_of_range()
        {
            // Changing analog input 1 after start must move the module to target 9.
            module.m_AnalogInputList[1].SetValue(9);
            // portOut 0 is expected to be out of range and skipped, so only output 3 changes.
            module.m_StringInputList[0].SetValue(Reply.Replace(":6,", ":9,").Replace("\"2\"", "\"0\""));
            Assert.Equal((3u, (ushort)7), feedback.Next());
        }
    }

    public class NorlazoTests
    {
        const string Command = "{\"p_targetId\":7,\"p_cmd\":\"vwApplyConfig\",\"p_userName\":\"admin\",\"p_password\":\"secret\",\"p_data\":[{\"vwConfigId\":\"3\"";
        /// <summary>
        /// Analog inputs 1 and 2 give target 7 and config 3.
        /// </summary>
        readonly UserModuleClass_NORLAZO module = Started(new UserModuleClass_NORLAZO("NORLAZO", "006", Ascii), Credentials(), new Dictionary<uint, ushort> { [1] = 7, [2] = 3 });
        readonly BlockingCollection<(uint, ushort)> feedback = new BlockingCollection<(uint, ushort)>();

        public NorlazoTests()
        {
            foreach (AnalogOutput output in module.m_AnalogOutputList.Values)
                output.Changed += value => feedback.Add((output.Join, value));
        }

        [Theory]
        [InlineData(0, "}]}")]
        [InlineData(4, ",\"portIn\":\"4\"}]}")]
        public void Apply_sends_vwApplyConfig_with_a_port_in_only_when_one_is_set(ushort portIn, string end)
        {
            BlockingCollection<string> tx = Values(module.m_StringOutputList[0]);
            // With portIn 0 the command has no portIn. With 4 it ends with portIn 4.
            module.m_AnalogInputList[3].SetValue(portIn);
            module.m_DigitalInputList[0].Push();
            Assert.Equal(Command + end, tx.Next());
        }

        [Fact]
        public void ApplyConfig_reply_sets_the_feedback_of_each_output()
        {
            // portOut 51 is expected to be skipped as out of range, while outputs 1 and 2 are
            // still set.
            module.m_StringInputList[0].SetValue("{\"p_targetId\":7,\"p_cmd\":\"vwApplyConfig\",\"p_data\":[{\"portOut\":\"1\",\"portIn\":\"4\"},{\"portOut\":\"51\",\"portIn\":\"4\"},{\"portOut\":\"2\",\"portIn\":\"4\"}]}");
            Assert.Equal((1u, (ushort)4), feedback.Next());
            Assert.Equal((2u, (ushort)4), feedback.Next());
        }

        [Fact]
        public void Connection_reply_sets_the_feedback_of_its_output()
        {
            // The command name is vwconnection, not vwApplyConfig, and it must also set feedback.
            module.m_StringInputList[0].SetValue("{\"p_targetId\":7,\"p_cmd\":\"vwconnection\",\"p_data\":[{\"portOut\":\"3\",\"portIn\":\"6\"}]}");
            Assert.Equal((3u, (ushort)6), feedback.Next());
        }
    }
}
