namespace MTD.Controllers { internal class Placeholder { } }
