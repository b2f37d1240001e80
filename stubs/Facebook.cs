namespace Facebook.Unity { internal class Placeholder { } }
