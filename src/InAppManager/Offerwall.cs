/*
 * Holds five public methods with empty bodies and no state, so calling any of them has no effect.
 */
using UnityEngine;
/// <summary>
/// 인앱관리 클래스
/// </summary>   
namespace InAppManager
{
    public  class Offerwall
    {
        public  void TNK()
        { 
        
        }
        public  void AdPopCorn()
        {

        }
        public  void TabJoy()
        {

        }
        public  void NAS()
        {

        }
        public  void Video()
        {

        }
    }
}
