public enum GunState
{
    Ready, Firing, Reloading          // 주 무장 상태: 대기중, 발포중, 재장전중
}
