/*
 * Checks an invoker through the text Invoke returns: reading the command set from the Cfg folder
 * beside the test binaries, merging caller JSON into configured parameters, and handling each
 * procedure type. Most tests share one invoker built with true, whose Echo reports init=1, while
 * one built with false reports init=0. Missing or incomplete commands and Script, Com or unknown
 * types are expected to return empty text.
 */
using System;
using System.IO;
using Xunit;

namespace EAPCADCmdInvokeHelper.Tests
{
    public class EAPCmdInvokerTests
    {
        private EAPCmdInvoker m_invoker = new EAPCmdInvoker("Test", true);

        [Fact]
        public void ReadsCommandSetOnceFromCfgFolder()
        {
            string _folder = Path.Combine(AppContext.BaseDirectory, "Cfg", "Once");
            Directory.CreateDirectory(_folder);
            File.Copy(Path.Combine(AppContext.BaseDirectory, "Cfg", "Test", "Command.json"), Path.Combine(_folder, "Command.json"), true);
            EAPCmdInvoker _invoker = new EAPCmdInvoker("Once", false);
            // The folder is deleted before the first Invoke, so the expected result shows the
            // command set is read at construction.
            Directory.Delete(_folder, true);
            Assert.Equal("init=0 {\"name\":\"cfg\",\"size\":1}", _invoker.Invoke("Echo"));
        }

        [Fact]
        public void DllProcedureRunsBetweenInitAndUnInitOnlyWithInitMFC()
        {
            Assert.Equal("init=1 {\"name\":\"cfg\",\"size\":1}", m_invoker.Invoke("Echo"));
            Assert.Equal("init=0 {\"name\":\"cfg\",\"size\":1}", new EAPCmdInvoker("Test", false).Invoke("Echo"));
            // Non-ASCII caller text is expected back unchanged.
            Assert.Equal("init=1 {\"name\":\"Aمخطط\",\"size\":1}", m_invoker.Invoke("Echo", "{\"name\":\"Aمخطط\"}"));
        }

        [Fact]
        public void CallerParametersOverrideAndExtendForThatCallOnly()
        {
            Assert.Equal("init=1 {\"name\":\"x\",\"size\":1,\"layer\":\"0\"}", m_invoker.Invoke("Echo", "{\"name\":\"x\",\"layer\":\"0\"}"));
            // A call without parameters gets the configured values again, so the previous override
            // did not persist.
            Assert.Equal("init=1 {\"name\":\"cfg\",\"size\":1}", m_invoker.Invoke("Echo"));
        }

        [Fact]
        public void ExeProcedureHandsItsJsonToTheHelperAsOneArgument()
        {
            string _argsPath = Path.Combine(AppContext.BaseDirectory, "SydatoVault.args");
            File.Delete(_argsPath);
            // The Exe command returns empty text, and its JSON, with the caller's mode added after
            // the configured path, is expected as one line in the args file.
            Assert.Equal("", m_invoker.Invoke("Vault", "{\"mode\":\"check in\"}"));
            string _expected = "{\"Type\":\"Exe\",\"BodyName\":\"\",\"ProcedureName\":\"\",\"Parameter\":{\"path\":\"C:/Drawings/a b.dwg\",\"mode\":\"check in\"}}";
            Assert.Equal(_expected, Assert.Single(File.ReadAllLines(_argsPath)));
        }

        [Theory]
        [InlineData("Script")]
        [InlineData("Com")]
        [InlineData("OtherType")]
        public void ScriptComAndUnknownTypesRunNothing(string _commandId)
        {
            Assert.Equal("", m_invoker.Invoke(_commandId, "{\"name\":\"x\"}"));
        }

        [Theory]
        [InlineData("Unknown")]
        [InlineData("NoProcedures")]
        [InlineData("NoType")]
        [InlineData("NoLibrary")]
        [InlineData("NoInit")]
        [InlineData("NoExport")]
        public void AbsentOrIncompleteCommandsGiveEmptyText(string _commandId)
        {
            Assert.Equal("", m_invoker.Invoke(_commandId));
        }
    }
}
