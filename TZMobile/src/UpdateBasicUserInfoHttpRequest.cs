/*
 * Updates the user's basic details and rebinds the user the server returns in the container. After
 * a success alert it goes to the main screen.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using HatfMobile;
using HatfShared;
using TZShared;

namespace TZMobile
{
    public class UpdateBasicUserInfoHttpRequest : TZHttpRequestBase
    {
        public override string GetRoute()
        {
            return "api/Account/UpdateBasicUserInfo";
        }

        public async Task<bool> Send(UserInformationVO ui)
        {
            var model = GenerateDefaultRequestModel();
            // The caller's object is changed in place: its BranchId is overwritten with the
            // configured branch.
            ui.BranchId = HConfigManager.Get<TZMConfig>().BranchId;
           
            model.RequestData = ui;
            try
            {
                var result = await Execute(model);
                var loginInfo = result.Extras.ToString().Deserialize<mdLoginResponse>();
                _container.BindInstance(loginInfo.User);
                _container.Resolve<IUtilityService>().AlertBox("Information updated successfully", "Success", "OK",
                    (o) => { _utilityService.MoveToMain();});
                return true;
            }
            catch (Exception e)
            {
                HLogger.Error(HLogTag.Http, e);
                _container.Resolve<IUtilityService>().AlertBox(e.Message, "Error", "OK");
            }

            return false;
        }
    }
}
