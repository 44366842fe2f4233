/*
 * Builds the software-info screen: once the XAML loads, it takes the shared platform and
 * application services from the dependency service, wraps them in a view model used as the binding
 * context, and closes itself as a modal page on back.
 */
using ns.lib.common;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using garsator.app.elsalin.IService;
using garsator.app.elsalin.ViewModel.Me;

namespace garsator.app.elsalin.Pages.Me
{
    /// <summary>
    /// 软件信息
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SoftwareInfoPage : ContentPage
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public SoftwareInfoPage()
        {
            InitializeComponent();

            // GlobalInstance makes both calls return one shared instance rather than a new object
            // per request.
            IPlatformService platformService = DependencyService.Get<IPlatformService>(DependencyFetchTarget.GlobalInstance);
            IApplicationService applicationService = DependencyService.Get<IApplicationService>(DependencyFetchTarget.GlobalInstance);

            SoftwareInfoViewModel viewModel = new SoftwareInfoViewModel(platformService, applicationService);
            this.BindingContext = viewModel;
        }

        /// <summary>
        /// 返回按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void onBtnBackClicked(object sender, EventArgs e)
        {
            // This removes the top modal page, so the page is expected to have been shown with
            // PushModalAsync.
            this.Navigation.PopModalAsync();
        }
    }
}
