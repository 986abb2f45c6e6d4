public enum ShellType
{
    APDS, HE, SPEC                   // 포탄 종류: 철갑탄, 고폭탄, 특수탄
}
