using System;
using System.IO;
using TeltaTro.MelsaNex.Dialogs;
using Xunit;

namespace TeltaTro.Tests.LayerControl
{
    /// <summary>
    /// LcControl_Ux builds the data-bound tree or the element tree by the LayerControlDataBinding
    /// setting. The setting is read once per process, so each case runs in its own AppDomain with
    /// its own configuration file.
    /// </summary>
    public class LcLayerTreeConfigTests
    {
        [Theory]
        [InlineData(null, true)]
        [InlineData("true", true)]
        [InlineData("TRUE", true)]
        [InlineData("false", false)]
        [InlineData("", false)]
        public void UseDataBinding_FollowsTheLayerControlDataBindingSetting(string setting, bool expected)
        {
            string configFile = Path.GetTempFileName();
            File.WriteAllText(configFile, setting == null
                ? "<configuration/>"
                : "<configuration><appSettings><add key=\"LayerControlDataBinding\" value=\"" + setting + "\"/></appSettings></configuration>");

            AppDomainSetup setup = new AppDomainSetup
            {
                ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                ConfigurationFile = configFile
            };
            AppDomain domain = AppDomain.CreateDomain("LcLayerTreeConfig", null, setup);
            try
            {
                ConfigProbe probe = (ConfigProbe)domain.CreateInstanceAndUnwrap(typeof(ConfigProbe).Assembly.FullName, typeof(ConfigProbe).FullName);
                Assert.Equal(expected, probe.UseDataBinding());
            }
            finally
            {
                AppDomain.Unload(domain);
                File.Delete(configFile);
            }
        }

        public class ConfigProbe : MarshalByRefObject
        {
            public bool UseDataBinding()
            {
                return LcLayerTreeConfig.UseDataBinding;
            }
        }
    }
}
