/*
 * Checks three parts of the credits code: the token balance, the registration of credit panels,
 * and A/B config from a native callback. Tokens are a BigInteger held at zero, written to
 * PlayerPrefs on the next host step and read back after the scene is reset. Credit panels are
 * registered under CreditsPanel/ with no class, so opening one gives null. Values from the A/B
 * callback override saved ones and defaults, and it acts only on its first call.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Ixberex;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class CreditsTests
    {
        [Fact]
        public void TokensMoveNeverBelowZeroAndAutoSaveKeepsThem()
        {
            TestSetup.Fresh();
            CreditsMgr mgr = CreditsMgr.S;
            CrediteLocalData tokens = DataClassHandler<CrediteLocalData>.data;
            Assert.Equal("0", tokens.GetTokens().ToString());

            // 5 minus 8 would be -3; the balance stops at 0 instead.
            tokens.AddTokenCount(new BigInteger(5));
            tokens.AddTokenCount(new BigInteger(-8));
            Assert.Equal("0", tokens.GetTokens().ToString());
            tokens.AddTokenCount(new BigInteger("123456789012345678901234567890"));
            // Nothing is written until the host steps.
            Assert.Equal("", PlayerPrefs.GetString("CrediteLocalData", ""));
            UnityHost.Step();
            Assert.Contains("123456789012345678901234567890", PlayerPrefs.GetString("CrediteLocalData", ""));

            // A new scene and a new load read the saved balance back.
            UnityHost.Reset();
            Assert.NotSame(mgr, CreditsMgr.S);
            Assert.NotSame(tokens, DataClassHandler<CrediteLocalData>.data);
            Assert.Equal("123456789012345678901234567890", DataClassHandler<CrediteLocalData>.data.GetTokens().ToString());

            // A reset empties the loaded balance as well.
            DataClassHandler<CrediteLocalData>.data.ResetData();
            Assert.Equal("0", DataClassHandler<CrediteLocalData>.data.GetTokens().ToString());
        }

        [Fact]
        public void CreditsPanelsAreRegisteredWithTheirPaths()
        {
            TestSetup.Fresh();
            CreditsMgr.S.RegisterCreditsPanel();
            foreach (SDKUI id in Enum.GetValues(typeof(SDKUI)))
            {
                PanelData data = UIDataTable.Get(id);
                Assert.Equal("CreditsPanel/" + id, data.path);
                Assert.Null(data.panelClass);
            }
            Assert.Equal(8, Enum.GetValues(typeof(SDKUI)).Length);
            // Ids of another enum with the same values keep their own panels.
            Assert.Equal(typeof(MaskPanel), UIDataTable.Get(EngineUI.MaskPanel).panelClass);
            // A credits panel has no class here: opening it opens nothing.
            Assert.Null(UIMgr.S.OpenPanel(SDKUI.CreditsMainPanel));
        }

        [Fact]
        public void AbConfigFromTheNativeCallbackWinsOverSavedAndDefault()
        {
            TestSetup.Fresh();
            int fetched = 0;
            EventSystem.S.Register(SDKEventID.OnLibraABAllFetch, (key, args) => fetched++);
            PlayerPrefs.SetString("LibraABConfig_a", "saved-a");
            PlayerPrefs.SetString("LibraABConfig_c", "saved-c");

            // The private callback is found by reflection and passed through a function pointer
            // before it is called.
            MethodInfo method = typeof(TTEventSender).GetMethod("abConfsCallback", BindingFlags.NonPublic | BindingFlags.Static);
            var managed = (TTEventSender.ABConfsCallback)Delegate.CreateDelegate(typeof(TTEventSender.ABConfsCallback), method);
            IntPtr pointer = Marshal.GetFunctionPointerForDelegate(managed);
            var native = Marshal.GetDelegateForFunctionPointer<TTEventSender.ABConfsCallback>(pointer);

            // Read as alternating quoted keys and values joined by =: a is 1, b is 2 despite the
            // spaces, and odd has no value, so it is not stored.
            native("\"a\"=\"1\"=\"b\" = \"2\"=\"odd\"");
            Assert.Equal(1, fetched);
            Assert.Equal("1", TTEventSender.GetABTestConf("a", "def"));
            Assert.Equal("2", TTEventSender.GetABTestConf("b", "def"));
            // c is absent from the callback, so its saved value wins over the default; a's saved
            // value lost to the callback's 1.
            Assert.Equal("saved-c", TTEventSender.GetABTestConf("c", "def"));
            Assert.Equal("def", TTEventSender.GetABTestConf("odd", "def"));

            // The callback acts once.
            native("\"a\"=\"9\"");
            Assert.Equal(1, fetched);
            Assert.Equal("1", TTEventSender.GetABTestConf("a", "def"));
            // Keeps the delegate alive up to here, since the function pointer is only valid while
            // its delegate is not collected.
            GC.KeepAlive(managed);
        }
    }
}
