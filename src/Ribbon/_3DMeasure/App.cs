using Autodesk.Revit.UI;
using Brimeto.Ribbon.Resources;
using TordeLin;
using System;
using System.Reflection;
using System.Windows.Media.Imaging;

namespace Brimeto.Ribbon._3DMeasure
{

    class App : AbstractNORRALINApp
    {
        public override string PanelTitle => LocalisedTexts.QueryPanelTitle;

        /// <summary>
        /// The button is identified by this name, so it must stay unique in the panel.
        /// </summary>
        public override string StartupButtonName => "NORRALINMeasure3D";

        public override void AddRibbonPanel(UIControlledApplication application)
        {

            // Types are passed rather than instances, so they must keep accessible parameterless
            // constructors.
            NORRALINRibbonButtonData buttonData = new NORRALINRibbonButtonData
            {
                TabName = this.TabTitle,
                PanelTitle = this.PanelTitle,
                ButtonName = this.StartupButtonName,
                ButtonText = LocalisedTexts.BtnTitleMeasure3D,
                ButtonToolTip = LocalisedTexts.BtnTooltipMeasure3D,
                Assembly = Assembly.GetExecutingAssembly(),
                RibbonCommandType = typeof(RibbonCommand),
                AvailabilityType = typeof(Availability),
                CommandType = typeof(Command),
                ContextualHelp = new ContextualHelp(ContextualHelpType.Url, LocalisedTexts.Measure3DDocsLink),
                BigImage = new BitmapImage(new Uri("pack://application:,,,/EvveRel;component/Resources/icon32.png")),
                SmallImage = new BitmapImage(new Uri("pack://application:,,,/EvveRel;component/Resources/icon16.png")),
            };

            NORRALINRibbonButtonData.SetupRibbonPushButton(application, buttonData);
        }


    }


}
