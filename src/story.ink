Rain taps on the window. #music:low
The room smells of old paper. #color:grey
Someone left a few things on the table. #music:Medium #size:large
You feel watched. #mood:uneasy #anchor:Left #shift:up #newController:unclickable #addController:steam #shiver
-> table
== table ==
Which one do you take? #music:HIGH
* [Cup((anchor:Left, shift:up, addController:steam]
    The tea went cold long ago.
    -> table
* [Book((anchor:Right, newController:unclickable] -> table
* [Vase] -> table
* [Clock((shift:down, addController:scalebigloop]
    The clock stops. You may leave now. #music:silent
    -> END
